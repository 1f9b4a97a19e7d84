/*
 * Builds a surface effect at a world position from its surface data and the given common character
 * data.
 */
using Assets.game.character.subCharacter;
using Assets.game.effect.surface;
using Assets.game.effect.surface._base;
using Assets.game.description.surface;
using UnityEngine;

namespace Assets.game.factory {
    public static class DynamicSurfaceFactory {
        /// <summary>
        /// All surfaces currently build SimpleDynamicSurface, whatever their id.
        /// </summary>
        public static DynamicSurfaceBase Build(Vector2 position, SurfaceData surfaceData, CommonCharacterData commonCharacterData) {
            // Nothing is registered with a manager here, unlike AmmoFactory and ExplosionFactory.
            return new SimpleDynamicSurface(position, surfaceData, commonCharacterData);
        }
    }
}
