/*
 * Represents a placed bomb: it spawns the bomb prefab at a position on the owner's layer, starts a
 * looping 3D fuse sound, and listens to two global events. Raising NEW_BOMB drops every listening
 * bomb. Raising GET_BOMB with a BombValue makes each bomb write itself into it, so the last
 * handler wins. Explode builds the "radial_bomber" explosion with the owner's damage and then
 * drops the bomb.
 */
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.description;
using Assets.game.description.shooting.explosion;
using Assets.game.factory;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.game.skills.bomber
{
    public class BombObject : DroppableItemBase
    {
        /// <summary>
        /// Unique event categories; the constructor attaches handlers to both with this bomb as
        /// owner.
        /// </summary>
        public static string NEW_BOMB = GEvent.GetUniqueCategory();
        public static string GET_BOMB = GEvent.GetUniqueCategory();

        private readonly GameObject go;
        private readonly CommonCharacterData commonData;
        private AudioPlayer audioPlayer;
        private float time;

        public BombObject(Vector2 position, int ownerLayer, CommonCharacterData commonData)
        {
            this.commonData = commonData;
            go = Object.Instantiate(Resources.Load<GameObject>("prefab/characterSkill/Bomb"));
            go.SetLayerAndOrder(SpriteUtil.LAYER_OBJECT, SpriteUtil.GetYOrder(go.transform.position.y));
            go.transform.position = position;
            go.layer = ownerLayer;

            audioPlayer = new AudioPlayer("audio_player", go.transform);

            var source = audioPlayer.AddNewSimpleSource("bomb");

            var clip = Resources.Load<AudioClip>("audio/skills/activate/fuse_burning_bomb_dynamite_loop_01");
            source.loop = true;
            Set3DSound(source);
            audioPlayer.Play("bomb", clip);

            GEvent.Attach(NEW_BOMB, NewBomb, this);
            GEvent.Attach(GET_BOMB, GetBomb, this);
        }

        /// <summary>
        /// Fully positional: full volume within 1 unit, fading linearly to silence at 3 units.
        /// </summary>
        private void Set3DSound(AudioSource source)
        {
            source.spatialize = true;

            source.spatialBlend = 1f;

            source.rolloffMode = AudioRolloffMode.Linear;

            source.minDistance = 1;
            source.maxDistance = 3;
        }

        /// <summary>
        /// The payload must be a BombValue, or the cast throws InvalidCastException.
        /// </summary>
        private void GetBomb(object obj)
        {
            ((BombValue)obj).obj = this;
        }

        private void NewBomb(object o)
        {
            Drop();
        }

        public void Explode()
        {
            var data = DataRepo.explosionCollection["radial_bomber"];
            // Uses the owner's damage from the CommonCharacterData captured at construction.
            var explosion = ExplosionFactory.Build(go.transform.position, data, commonData, commonData.damage);
            explosion.Explode();

            Drop();
        }

        public override void Drop()
        {
            // Guards against a second Drop, for example when NEW_BOMB follows Explode.
            if (dropped)
                return;

            audioPlayer.Drop();
            Object.Destroy(go);

            base.Drop();
        }
    }

    /// <summary>
    /// Holder that a GET_BOMB caller passes in and a bomb fills with itself.
    /// </summary>
    internal class BombValue
    {
        public BombObject obj;
    }
}
