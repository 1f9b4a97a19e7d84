/*
 * Holds one weighted generation candidate: the entry to place, its entry type, a proportion weight
 * and a max count. Missing keys give 0 or an empty string, so an absent weight reads the same as
 * an explicit weight of 0.
 */
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.generation.item {
    public class GenerationItemData : ViewData {
        public GenerationItemData(RawNode node) : base(node) {
            proportion = node.GetInt("proportion", 0);
            maxCount = node.GetInt("max_count", 0);
            entry = node.GetString("entry", string.Empty);
            entryType = node.GetString("entry_type", string.Empty);
        }
        public int proportion { get; private set; }
        public int maxCount { get; private set; }
        public string entry { get; private set; }
        public string entryType { get; private set; }
    }
    public class GenerationItemDataCollection : ViewDataCollection<GenerationItemData> {
        public GenerationItemDataCollection(RawNode node) : base(node) {}
        protected override GenerationItemData Factory(string key) {
            return new GenerationItemData(node.GetNode(key, '/'));
        }
    }
}
