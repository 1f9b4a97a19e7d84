using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.chest {
	/// <summary>
	/// Builds chest entries on demand from child nodes.
	/// </summary>
	public class ChestDataCollection : ViewDataCollection<ChestData> {
		public ChestDataCollection (RawNode node) : base (node) {
		}

		/// <summary>
		/// Resolves the key as a child path of this node.
		/// </summary>
		protected override ChestData Factory (string key) {
			return new ChestData (node.GetNode (key, '/'));
		}
	}
}
