using Assets.game.character.subCharacter;
using Assets.game.effect.surface;
using Assets.game.effect.surface._base;
using Assets.game.description.surface;
using UnityEngine;

namespace Assets.game.factory {
    public static class DynamicSurfaceFactory {
        /// <summary>
        /// All surfaces currently build SimpleDynamicSurface; the id read into type has no effect
        /// on the result.
        /// </summary>
        public static DynamicSurfaceBase Build(Vector2 position, SurfaceData surfaceData, CommonCharacterData commonCharacterData) {
            var type = surfaceData.id;
            DynamicSurfaceBase obj = new SimpleDynamicSurface(position, surfaceData, commonCharacterData);
            return obj;
        }
    }
}
