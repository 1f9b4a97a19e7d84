/*
 * GetSprite splits a name into an atlas path and a sprite name, GetAtlas finds or makes the Atlas
 * for that path, and the Atlas loads the sprite through its own cache at "path/name". Atlases are
 * never removed, and neither is any sprite they have loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.common.sprite {
    /// <summary>
    /// Sprites of atlases by name, loaded once. A name "@atlas:sprite" names the atlas and the
    /// sprite in it.
    /// </summary>
    public static class SpriteAtlasCache {
        public class Atlas {
            private readonly string path;
            private readonly ResCache.Cache<Sprite> sprites = new ResCache.Cache<Sprite>();

            public Atlas(string path) {
                this.path = path;
            }

            public Sprite GetSprite(string name) {
                return sprites.Load(path + "/" + name);
            }
        }

        private static readonly Dictionary<string, Atlas> atlases = new Dictionary<string, Atlas>();

        public static Atlas GetAtlas(string path) {
            Atlas atlas;
            if (!atlases.TryGetValue(path, out atlas)) {
                atlas = new Atlas(path);
                atlases[path] = atlas;
            }
            return atlas;
        }

        public static Sprite GetSprite(string name) {
            // "@ui:coin" gives ["ui", "coin"] and loads "ui/coin". A name without ':' serves as
            // both atlas and sprite, so "coin" loads "coin/coin".
            var parts = name.TrimStart('@').Split(':');
            return GetAtlas(parts[0]).GetSprite(parts[parts.Length - 1]);
        }
    }
}
