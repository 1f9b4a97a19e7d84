/*
 * Groups the generation settings for one generator key into two nested keyed collections, one for
 * maps read from "maps" and one for rooms read from "rooms". The whole generation tree is
 * therefore built from one node, with each level's Factory building the next.
 */
using TalteRel.common;
using Assets.game.description._base;
using Assets.game.description.generation.map;
using Assets.game.description.generation.room;
namespace Assets.game.description.generation {
    public class GenerationData : ViewData {
        public GenerationData(RawNode node) : base(node) {
            maps = new GenerationMapDataCollection(node.GetNode("maps", '/'));
            rooms = new GenerationRoomDataCollection(node.GetNode("rooms", '/'));
        }
        public GenerationMapDataCollection maps { get; private set; }
        public GenerationRoomDataCollection rooms { get; private set; }
    }
    public class GenerationDataCollection : ViewDataCollection<GenerationData> {
        public GenerationDataCollection(RawNode node) : base(node) {}
        protected override GenerationData Factory(string key) {
            return new GenerationData(node.GetNode(key, '/'));
        }
    }
}
