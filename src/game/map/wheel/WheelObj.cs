/*
 * Places a single-use wheel object from a prefab and resolves it when used. The constructor
 * instantiates the prefab and sets its sort order. It makes a solid collider block as a wall, and
 * links a child named Trigger back to this object through a WheelPointer. Use then picks one
 * weighted effect entry, shows its localized text, applies its effect if it names one, and drops
 * the object.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.component.pointer;
using Assets.game.component.text;
using Assets.game.description;
using Assets.game.description.wheel;
using Assets.game.effect;
using Assets.game.util;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.map.wheel
{
    public class WheelObj : DroppableItemBase
    {
        public WheelData wheelData { get; private set; }
        /// <summary>
        /// World position of the instance, unlike the local position set in the constructor.
        /// </summary>
        public Vector2 position { get => go.transform.position; }

        private readonly GameObject go;
        private AudioPlayer audioPlayer;

        public WheelObj(WheelData wheelData, float x, float y, int orderY, GameObject parent)
        {
            this.wheelData = wheelData;
            var prefab = Resources.Load<GameObject>(wheelData.prefab);
            this.go = GameObject.Instantiate(prefab);
            
            if (parent != null)
            {
                this.go.transform.SetParent(parent.transform);
            }
            
            this.go.transform.localPosition = new Vector3(x, y);
            var renderer = go.GetComponent<SpriteRenderer>();
            SpriteUtil.SetLayerAndOrder(renderer, SpriteUtil.LAYER_OBJECT, orderY);

            var collider = go.GetComponent<Collider2D>();
            // Only a non-trigger collider on the root puts it on the wall layer; a root with only
            // a trigger keeps the prefab's layer.
            if (collider != null && !collider.isTrigger)
            {
                go.layer = Layers.WALL_COLLIDER;
            }
            
            // Without a Trigger child, nothing links back to this object.
            var trigger = go.transform.Find("Trigger");
            if (trigger != null)
            {
                trigger.gameObject.layer = Layers.WHEEL;
                var ptr = trigger.gameObject.AddComponent<WheelPointer>();
                ptr.pointer = this;
            }
        }

        public void Use(Character character)
        {
            // Each entry's proportion becomes its weight, and RandomUtil.Proportion returns the
            // chosen key.
            var chances = new List<KeyValuePair<string, int>>();
            foreach (var kvp in wheelData.wheelDataEffectsCollection)
            {
                chances.Add(new KeyValuePair<string, int>(kvp.Key, kvp.Value.proportion));
            }

            var proportion = RandomUtil.Proportion(chances);
            var effectData = wheelData.wheelDataEffectsCollection[proportion];

            FloatingTextUtil.Create(Locale.GetString(effectData.textId), Color.white, 100.0f, 2.0f, go.transform.position);
            
            // Entries with a null or empty effectId only show their text.
            if (!string.IsNullOrEmpty(effectData.effectId))
            {
                EffectUtil.Apply(character, new CommonCharacterData(character.subCharacter, null), DataRepo.effectCollection[effectData.effectId]);
            }

            // Dropping here makes the wheel usable once.
            Drop();
        }

        public override void Drop()
        {
            // Repeat calls are ignored through dropped.
            if (dropped) return;
            GameObject.Destroy(go);
            
            base.Drop();
        }
    }
}
