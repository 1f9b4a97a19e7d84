using System.Collections.Generic;
using Assets.game.description._base;

using TalteRel.common;

namespace Assets.game.description.chest {
	/// <summary>
	/// A chest: prefab, minimap icon, sounds and the weighted item ids it may give.
	/// </summary>
	public class ChestData : ViewData {
		public ChestData (RawNode node) : base (node) {
			this.prefab = node.GetString ("prefab", string.Empty);
			this.miniMap = node.GetString ("minimap", string.Empty);
			this.openChestSound = node.GetStringArray ("open_chest");
			this.createChestSound = node.GetStringArray ("create_chest");

			// Item id to its weight; ids are resolved when the chest opens.
			var itemsNode = node.GetNode ("items", '/');
			foreach (var item in itemsNode.GetUnsortedCollection ()) {
				this.items.Add (item.Key, itemsNode.GetInt (item.Key, 0));
			}
		}

		public string prefab { get; private set; }
		public string miniMap { get; private set; }
		public string[] openChestSound { get; private set; }
		public string[] createChestSound { get; private set; }

		public Dictionary<string, int> items = new Dictionary<string, int> ();
	}
}
