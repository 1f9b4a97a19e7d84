/*
 * Places a mark at a position. After a randomly jittered delay, it builds and triggers an
 * explosion there, registers the explosion with DroppableObjectManager and removes the mark. The
 * timer is owned by this object, and Drop destroys the mark's game object.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.shooting.explosion;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using UnityEngine;
using Timer = TalteRel.unityEngine.Timer;

namespace Assets.game.shooting.magic
{
    internal class PentaMarkObject : DroppableItemBase
    {
        private readonly Vector2 position;
        private readonly ExplosionData explosionData;
        private readonly GameObject go;
        private readonly CommonCharacterData commonCharacterData;

        /// <summary>
        /// Loaded once for the type and shared by all marks.
        /// </summary>
        private static GameObject tmpl = Resources.Load<GameObject>("prefab/characterSkill/pentaMark/mark");


        public PentaMarkObject(Vector2 position, float timeToExplode, ExplosionData explosionData,
            CommonCharacterData commonCharacterData)
        {
            this.commonCharacterData = commonCharacterData;
            this.explosionData = explosionData;
            this.position = position;

            go = Object.Instantiate(tmpl);
            SpriteUtil.SetLayerAndOrder(go, SpriteUtil.LAYER_TILE, 10);
            go.transform.position = position;

            // The delay varies by up to half a second either way and never goes below zero, so 0.3
            // may become anything from 0 to 0.8.
            var timeNoused = timeToExplode + Random.Range(-0.5f, 0.5f);
            if (timeNoused < 0)
                timeNoused = 0;
            Timer.Create(timeNoused, Explode, this);
        }

        private void Explode()
        {
            var ex = ExplosionFactory.Build(position, explosionData, commonCharacterData, 0);
            ex.Explode();
            // The explosion is registered after exploding, and Drop then destroys the mark itself.
            DroppableObjectManager.Add(ex);
            Drop();
        }

        public override void Drop()
        {
            if (dropped)
                return;
            Object.Destroy(go);
            base.Drop();
        }
    }
}
