using Assets.game.description._base;
using Assets.game.description.chest;
using Assets.game.description.items;

using TalteRel.common;

namespace Assets.game.description.drop {
	/// <summary>
	/// One weighted drop entry: either an item or a chest; the other one stays null.
	/// </summary>
	public class DropItemData : ViewData {
		public DropItemData (RawNode node) : base (node) {
			this.proportion = node.GetInt ("proportion", 0);

			if (!string.IsNullOrEmpty (node.GetString ("item", string.Empty))) {
				this.itemData = DataRepo.itemCollection [node.GetString ("item", string.Empty)];
			}

			if (!string.IsNullOrEmpty (node.GetString ("chest", string.Empty))) {
				this.chestData = DataRepo.chestCollection [node.GetString ("chest", string.Empty)];
			}
		}

		public int proportion { get; private set; }
		public ItemData itemData { get; private set; }
		public ChestData chestData { get; private set; }
	}

	/// <summary>
	/// Builds the entries of one drop category on demand from child nodes.
	/// </summary>
	public class DropItemDataCollection : ViewDataCollection<DropItemData> {
		public DropItemDataCollection (RawNode node) : base (node) {
		}

		protected override DropItemData Factory (string key) {
			return new DropItemData (node.GetNode (key, '/'));
		}
	}
}
