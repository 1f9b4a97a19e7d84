/*
 * Builds an explosion of the type named in its data, radial or summon, at a position and registers
 * it with DroppableObjectManager before returning it; any other type throws.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.shooting.explosion;
using Assets.game.shooting.explosion;
using Assets.game.shooting.explosion._base;
using Assets.game.manager;
using System;
using UnityEngine;

namespace Assets.game.factory {
    public static class ExplosionFactory {
        /// <summary>
        /// finalDamage defaults to 0 when omitted and reaches either explosion class unchanged.
        /// </summary>
        public static ExplosionBase Build(Vector2 position, ExplosionData explosionData, CommonCharacterData commonCharacterData, int finalDamage = 0) {
            ExplosionBase explosionBase = null;
            switch(explosionData.type) {
                case "radial":
                    explosionBase = new RadialExplosion(position, explosionData, commonCharacterData, finalDamage);
                    break;
                case "summon":
                    explosionBase = new SummonExplosion(position, explosionData, commonCharacterData, finalDamage);
                    break;
            }

            // The variable is still null here only when no case matched.
            if(explosionBase == null) {
                throw new Exception("Unknow type: " + explosionData.type);
            }

            // Registration comes after the type check, so a failed build leaves nothing in the
            // manager.
            DroppableObjectManager.Add(explosionBase);
            return explosionBase;
        }
    }
}
