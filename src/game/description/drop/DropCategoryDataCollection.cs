using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.drop {
	/// <summary>
	/// Builds drop categories on demand from child nodes.
	/// </summary>
	public class DropCategoryDataCollection : ViewDataCollection<DropCategoryData> {
		public DropCategoryDataCollection (RawNode node) : base (node) {
		}

		/// <summary>
		/// Resolves the key as a child path of this node.
		/// </summary>
		protected override DropCategoryData Factory (string key) {
			return new DropCategoryData (node.GetNode (key, '/'));
		}
	}
}
