/*
 * Decodes tile numbers from map data. The top three bits are flip flags, and the rest is a global
 * sprite id. That id is matched to the tileset whose range contains it and turned into an index
 * local to that set. GetSprite combines both steps: it loads the sprite from the tileset image's
 * atlas under the name file-name_local-index and keeps the flags alongside it.
 */
using System.Collections.Generic;
using Assets.game.common.sprite;
using Assets.game.description.map;
using TalteRel.common;
#pragma warning disable 414

namespace Assets.game.map
{
    public static class SpriteMapHelper
    {
        private const uint FLIPPED_HORIZONTALLY_FLAG = 0x80000000;
        private const uint FLIPPED_VERTICALLY_FLAG = 0x40000000;
        private const uint FLIPPED_DIAGONALLY_FLAG = 0x20000000;

        /// <summary>
        /// Clears only the three flag bits, leaving the global id.
        /// </summary>
        public static uint PureSpriteNum(uint sprNum)
        {
            sprNum &= ~(SpriteMapHelper.FLIPPED_HORIZONTALLY_FLAG |
                        SpriteMapHelper.FLIPPED_VERTICALLY_FLAG |
                        SpriteMapHelper.FLIPPED_DIAGONALLY_FLAG);

            return sprNum;
        }
        
        /// <summary>
        /// Expects tileSetStructs sorted by ascending firstSpriteId. The last set takes any id not
        /// claimed earlier, and null comes back only for an empty list. Example: with first ids 1
        /// and 257, id 300 fails the first range and lands in the second as local 43.
        /// </summary>
        public static Tuple<TileSetStruct, uint> FindSpriteSetStruct(uint sprNum, List<TileSetStruct> tileSetStructs)
        {
            sprNum &= ~(SpriteMapHelper.FLIPPED_HORIZONTALLY_FLAG |
                         SpriteMapHelper.FLIPPED_VERTICALLY_FLAG |
                         SpriteMapHelper.FLIPPED_DIAGONALLY_FLAG);
            
            if (tileSetStructs.Count == 1)
            {
                return new Tuple<TileSetStruct, uint>(tileSetStructs[0], sprNum - tileSetStructs[0].firstSpriteId);
            }

            for (var i = 0; i < tileSetStructs.Count; i++)
            {
                if (i == tileSetStructs.Count - 1 || sprNum >= tileSetStructs[i].firstSpriteId && sprNum < tileSetStructs[i + 1].firstSpriteId)
                {
                    sprNum = sprNum - tileSetStructs[i].firstSpriteId;

                    return new Tuple<TileSetStruct, uint>(tileSetStructs[i], sprNum);
                }
            }

            return null;
        }
        
        public static SpriteStruct GetSprite(uint sprNum, List<TileSetStruct> tileSetStructs)
        {
            // The flags are read here because FindSpriteSetStruct strips them from its own copy.
            var h = (sprNum & SpriteMapHelper.FLIPPED_HORIZONTALLY_FLAG) == SpriteMapHelper.FLIPPED_HORIZONTALLY_FLAG;
            var v = (sprNum & SpriteMapHelper.FLIPPED_VERTICALLY_FLAG) == SpriteMapHelper.FLIPPED_VERTICALLY_FLAG;
            var d = (sprNum & SpriteMapHelper.FLIPPED_DIAGONALLY_FLAG) == SpriteMapHelper.FLIPPED_DIAGONALLY_FLAG;
            var t = FindSpriteSetStruct(sprNum, tileSetStructs);
            if (t == null)
            {
                throw new System.Exception("Sprite not found: " + sprNum);
            }

            var tileSet = t.value1;
            sprNum = t.value2;
            
            // The atlas is fetched by the full image path, but sprite names use only its last
            // segment: image a/b/tiles with local index 43 gives tiles_43.
            var p = tileSet.tileSet.image.Split('/');
            var atlasPath = p[p.Length - 1];

            var sprStruct = new SpriteStruct()
            {
                spr = SpriteAtlasCache.GetAtlas(tileSet.tileSet.image).GetSprite(atlasPath + "_" + sprNum),
                tileSetStruct = tileSet,
                flipH = h,
                flipV = v,
                flipD = d,
                pureSprNum = sprNum
            };

            return sprStruct;
        }
    }
}
