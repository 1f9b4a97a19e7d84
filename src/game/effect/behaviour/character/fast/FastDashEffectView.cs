/*
 * Plays a dash: on apply it locks control for the effect's whole duration, disables the collider,
 * half-fades the body and pushes the character by an impulse, while Update drops fading shadow
 * copies along the path. Cancel restores collider, colour and velocity. Each shadow is a
 * FastShadowObject that owns a GameObject and a material copy and removes itself once its fade
 * future is done.
 */
using Assets.game.character;
using Assets.game.description;
using Assets.game.effect;
using Assets.game.future;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.effect.behaviour.character.fast
{
    public class FastDashEffectView : EffectViewBase
    {
        /// <summary>
        /// Position where the last shadow was spawned, or where the dash started.
        /// </summary>
        private Vector2 lastPosition;
        private Vector2 dir;

        public FastDashEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
            LoopOn(Loops.UPDATE, Update);
        }

        private void Update()
        {
            var currentPosition = characterView.GetPosition();
            var dist = Vector2.Distance(currentPosition, lastPosition);

            // A shadow appears only after moving more than 1.25 tiles since the last one; with a
            // tile size of 1, going from 0 to 1.3 produces one shadow and resets the reference to
            // 1.3.
            if (dist > SpriteUtil.GetTileSize() * 1.25f)
            {
                MakeShadow(currentPosition + Vector2.up*0.18f);
                lastPosition = currentPosition;
            }
        }

        private void MakeShadow(Vector2 position)
        {
            DroppableObjectManager.Add(new FastShadowObject(characterView.subCharacterView.bodySpriteRenderer.sprite,
                characterView.subCharacterView.bodySpriteRenderer.material,
                    characterView.subCharacterView.wasFlip, position));
        }
        
        protected override void OnApply(EffectBase obj)
        {
            // The lock lasts tick time times tick count, the same span given to the impulse force
            // below.
            characterView.controller.Control(false, "dash", effect.tickTime * effect.ticksCount);
            
            characterView.subCharacterView.collider.enabled = false;
            
            characterView.subCharacterView.bodySpriteRenderer.color = new Color(1,1,1,0.5f);

            // A standing character dashes along its facing direction instead; both are normalised,
            // so the push strength comes only from "impulse".
            if (characterView.subCharacterView.movingDirection.magnitude > 0)
            {
                dir = characterView.subCharacterView.movingDirection.normalized *
                      System.Convert.ToSingle(effect.additionParams["impulse"]);
            }
            else
            {
                dir = characterView.subCharacterView.currentDirection.normalized *
                      System.Convert.ToSingle(effect.additionParams["impulse"]);
            }
            
            characterView.rigidBodyBehaviour.AddNonResistanceForce(dir, ForceMode2D.Impulse, effect.effectData.tickTime * effect.effectData.ticksCount);

            // Resets the reference so the first shadow waits for fresh distance from the dash
            // start.
            lastPosition = characterView.GetPosition();

            Play();
        }

        protected override void OnTick(EffectBase obj)
        {
            
        }

        protected override void OnCancel(EffectBase obj)
        {
            characterView.subCharacterView.collider.enabled = true;
            characterView.subCharacterView.rigidbody.velocity = Vector2.zero;
            
            characterView.subCharacterView.bodySpriteRenderer.color = Color.white;
            // One last Update before pausing places a final shadow if the character has moved past
            // the threshold since the previous one.
            Update();
            Pause();
        }
    }

    internal class FastShadowObject : DroppableItemBase
    {
        private readonly IFuture future;
        private readonly GameObject go;
        private Material mat;

        public FastShadowObject(Sprite spr, Material material, bool flip, Vector2 position)
        {
            go = new GameObject("shadow");
            var sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = spr;
            // The material is instantiated so this shadow can destroy its own copy in Drop without
            // touching the character's material.
            mat = sr.material = UnityEngine.Object.Instantiate(material);
            sr.flipX = flip;
            sr.color = new Color(0.4f, 0.4f, 0.8f, 1);
            go.transform.position = position;
            
            SpriteUtil.SetLayerAndOrder(sr, SpriteUtil.LAYER_FX, 0);
            
            future = new SpriteAlphaFuture(sr, 0, 0.5f).Run().AddListener(f =>
            {
                if (f.isDone)
                {
                    Drop();
                }
            });
        }

        public override void Drop()
        {
            // Guards against a second drop, for instance when the fade completes after the shadow
            // was already dropped elsewhere.
            if (dropped) return;

            if (future != null)
            {
                future.Cancel();
            }
            
            Object.Destroy(go);
            Object.Destroy(mat);
            
            base.Drop();
        }
    }
}
