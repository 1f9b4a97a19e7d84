/*
 * Describes a pedestal with its minimap marker, prefab, icon, the character it names, and two
 * sound lists, one for creating it and one for opening it. The sounds are string arrays taken
 * straight from GetStringArray, so several entries can be given per event. PedestalDataCollection
 * builds one for each key.
 */
using TalteRel.common;
using Assets.game.description._base;
namespace Assets.game.description.pedestal {
    public class PedestalData : ViewData {
        public PedestalData(RawNode node) : base(node) {
			miniMap = node.GetString("minimap", string.Empty);
			prefab = node.GetString("prefab", string.Empty);
			icon = node.GetString("icon", string.Empty);
			character = node.GetString("character", string.Empty);
			openPedestalSound = node.GetStringArray("open_pedestal");
			createPedestalSound = node.GetStringArray("create_pedestal");
        }
		public string icon { get; private set; }
		public string prefab { get; private set; }
		public string character { get; private set; }
		public string[] openPedestalSound { get; private set; }
		public string[] createPedestalSound { get; private set; }
		public string miniMap { get; private set; }
    }
    public class PedestalDataCollection : ViewDataCollection<PedestalData> {
        public PedestalDataCollection(RawNode node) : base(node) {}
        protected override PedestalData Factory(string key) {
            return new PedestalData(node.GetNode(key, '/'));
        }
    }
}
