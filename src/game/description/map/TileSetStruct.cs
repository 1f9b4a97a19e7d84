/*
 * Links a room to a tileset by storing the tileset's first sprite id and looking the tileset up in
 * DataRepo.tileSetCollection by its "source" string. That collection must be populated before any
 * room is read.
 */
using TalteRel.common;
using Assets.game.description._base;
using Assets.game.description.map.tileSet;
namespace Assets.game.description.map {
    public class TileSetStruct : ViewData {
        public TileSetStruct(RawNode node) : base(node) {
            firstSpriteId = node.GetUInt("firstgid", 0u);
            tileSet = DataRepo.tileSetCollection[node.GetString("source", string.Empty)];
        }
        public uint firstSpriteId { get; private set; }
        public TileSetData tileSet { get; private set; }
    }
}
