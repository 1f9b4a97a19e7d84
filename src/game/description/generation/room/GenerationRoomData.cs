/*
 * Represents a generation room that reads no fields of its own beyond what ViewData reads.
 * GenerationRoomDataCollection still builds one object for each key.
 */
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.generation.room {
    public class GenerationRoomData : ViewData {
        public GenerationRoomData(RawNode node) : base(node) {}
    }
    public class GenerationRoomDataCollection : ViewDataCollection<GenerationRoomData> {
        public GenerationRoomDataCollection(RawNode node) : base(node) {}
        protected override GenerationRoomData Factory(string key) {
            return new GenerationRoomData(node.GetNode(key, '/'));
        }
    }
}
