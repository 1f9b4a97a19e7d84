using Assets.game.description._base;

using TalteRel.common;

namespace Assets.game.description.drop {
	/// <summary>
	/// A drop category: its weight among the categories and the weighted entries it holds.
	/// </summary>
	public class DropCategoryData : ViewData {
		public DropCategoryData (RawNode node) : base (node) {
			this.proportion = node.GetInt ("proportion", 0);
			this.itemDataCollection = new DropItemDataCollection (node.GetNode ("items", '/'));
		}

		public int proportion { get; private set; }
		public DropItemDataCollection itemDataCollection { get; private set; }
	}
}
