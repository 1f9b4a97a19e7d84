/*
 * Resolves audio ids to clips. The id is looked up in the "audio" section of GameGlobal.data,
 * which is read on first use and cached in repo. The path found there is loaded through ResCache.
 */
using TalteRel.common;
using UnityEngine;

namespace Assets.game.common.audio
{
    static class AudioClipHelper
    {
        private static RawNode repo;

        public static AudioClip Load(string path)
        {
            return ResCache.audio.Load(path);
        }

        /// <summary>
        /// An empty array gives null. Otherwise an index from 0 to Length-1 is chosen, since the
        /// integer Random.Range excludes its upper bound.
        /// </summary>
        public static AudioClip GetRandom(string[] randomSound)
        {
            if (randomSound.Length == 0)
            {
                return null;
            }

            return RepoFind(randomSound[Random.Range(0, randomSound.Length)]);
        }

        public static AudioClip RepoFind(string id)
        {
            if (repo == null)
            {
                repo = GameGlobal.data["audio"];
            }

            // An unknown id or an empty path yields null rather than a load attempt.
            if (repo.CheckKey(id))
            {
                var value = repo.GetString(id, string.Empty);
                if (!string.IsNullOrEmpty(value))
                {
                    return Load(value);
                }
            }

            return null;
        }
    }
}
