using System.Collections.Generic;
using Assets.game.common.audio.future;
using TalteRel.common;
using TalteRel.common.future;
using UnityEngine;

namespace Assets.game.common.audio
{
    /// <summary>
    /// A group of named audio sources under one GameObject. Each source belongs to a volume layer
    /// (0 sounds, 1 music) whose volume is shared by every player.
    /// </summary>
    public class AudioPlayer
    {
        public class Source
        {
            public AudioSource source;
            public int layer;
            public IFuture future;
        }

        /// <summary>
        /// Raised with a Tuple of the layer and its new volume.
        /// </summary>
        public static readonly string SET_VOLUME = GEvent.GetUniqueCategory();

        private static readonly Dictionary<int, float> volumes = new Dictionary<int, float>();
        private static readonly HashSet<int> muted = new HashSet<int>();
        private static readonly List<AudioPlayer> players = new List<AudioPlayer>();

        private readonly Dictionary<string, Source> sources = new Dictionary<string, Source>();

        public GameObject sourceGroup { get; private set; }

        public AudioPlayer(string name, Transform parent = null)
        {
            sourceGroup = new GameObject(name);
            if (parent != null)
            {
                sourceGroup.transform.SetParent(parent, false);
            }
            players.Add(this);
        }

        /// <summary>
        /// The layer's volume, or 0 while the layer is muted. A layer never set plays at full volume.
        /// </summary>
        public static float GetVolume(int layer)
        {
            if (muted.Contains(layer)) return 0;
            float volume;
            return volumes.TryGetValue(layer, out volume) ? volume : 1;
        }

        public static void SetVolume(int layer, float volume)
        {
            volumes[layer] = volume;
            ApplyVolume(layer);
        }

        public static void Mute(int layer, bool mute)
        {
            if (mute) muted.Add(layer);
            else muted.Remove(layer);
            ApplyVolume(layer);
        }

        private static void ApplyVolume(int layer)
        {
            float volume = GetVolume(layer);
            foreach (var player in players)
            {
                foreach (var s in player.sources.Values)
                {
                    if (s.layer == layer && s.source != null) s.source.volume = volume;
                }
            }
            GEvent.Call(SET_VOLUME, new Tuple<int, float>(layer, volume));
        }

        public AudioSource AddNewSimpleSource(string id, int layer = 0)
        {
            var go = new GameObject(id);
            go.transform.SetParent(sourceGroup.transform, false);
            var source = go.AddComponent<AudioSource>();
            source.volume = GetVolume(layer);
            sources[id] = new Source { source = source, layer = layer };
            return source;
        }

        public Source GetSource(string id)
        {
            return sources[id];
        }

        /// <summary>
        /// The id of a source that is not playing, or null when all are busy.
        /// </summary>
        public string GetFreeSource()
        {
            foreach (var pair in sources)
            {
                if (!IsBusy(pair.Value)) return pair.Key;
            }
            return null;
        }

        private static bool IsBusy(Source s)
        {
            return s.future != null && !s.future.isDone && !s.future.isCancelled;
        }

        /// <summary>
        /// Plays the clip on the source; the future completes when a non-looping clip ends. With
        /// interrupt a sound still playing there is stopped, without it the new clip is skipped.
        /// </summary>
        public IFuture Play(string id, AudioClip clip, bool interrupt = true)
        {
            var s = sources[id];
            if (IsBusy(s))
            {
                if (!interrupt)
                {
                    var skipped = new AudioFuture(null, clip);
                    skipped.Run();
                    return skipped;
                }
                s.future.Cancel();
            }
            s.future = new AudioFuture(s.source, clip).Run();
            return s.future;
        }

        public void Drop()
        {
            foreach (var s in sources.Values)
            {
                if (s.future != null) s.future.Cancel();
            }
            sources.Clear();
            players.Remove(this);
            Object.Destroy(sourceGroup);
        }
    }
}
