using Assets.game.common.audio;
using UnityEngine;

namespace Assets.game.common {
    public static class StringArrayExtension {
        /// <summary>
        /// A random clip of the audio ids in the array; null for an empty array.
        /// </summary>
        public static AudioClip GetRandom(this string[] audioIds) {
            return AudioClipHelper.GetRandom(audioIds);
        }
    }
}
