/*
 * Describes a corridor piece as nothing more than a keyed collection of generation items read from
 * its "items" child. GenerationMapData uses this type for both its "corridors" and "deadlocks"
 * collections, and GenerationCorridorDataCollection builds one for each key.
 */
using TalteRel.common;
using Assets.game.description._base;
using Assets.game.description.generation.item;
namespace Assets.game.description.generation.corridor {
    public class GenerationCorridorData : ViewData {
        public GenerationCorridorData(RawNode node) : base(node) {
            items = new GenerationItemDataCollection(node.GetNode("items", '/'));
        }
        public GenerationItemDataCollection items { get; private set; }
    }
    public class GenerationCorridorDataCollection : ViewDataCollection<GenerationCorridorData> {
        public GenerationCorridorDataCollection(RawNode node) : base(node) {}
        protected override GenerationCorridorData Factory(string key) {
            return new GenerationCorridorData(node.GetNode(key, '/'));
        }
    }
}
