/*
 * Builds each SpawnPointData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.spawn {
	public class SpawnPointDataCollection : ViewDataCollection<SpawnPointData> {
		public SpawnPointDataCollection (RawNode node) : base (node) {
		}

		protected override SpawnPointData Factory (string key) {
			return new SpawnPointData (node.GetNode (key, '/'));
		}
	}
}
