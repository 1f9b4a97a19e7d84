/*
 * Builds each DifficultyData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.spawn {
	public class DifficultyDataCollection : ViewDataCollection<DifficultyData> {
		public DifficultyDataCollection (RawNode node) : base (node) {
		}

		protected override DifficultyData Factory (string key) {
			return new DifficultyData (node.GetNode (key, '/'));
		}
	}
}
