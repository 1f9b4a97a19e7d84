/*
 * Value type that bundles a Sprite, its number, its tile set data and three flip flags.
 */
using Assets.game.description.map;
using UnityEngine;

namespace Assets.game.map {
    public struct SpriteStruct {
        public Sprite spr;
        public uint pureSprNum;
        public TileSetStruct tileSetStruct;
        public bool flipH;
        public bool flipV;
        public bool flipD;
    }
}
