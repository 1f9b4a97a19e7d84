/*
 * Builds each SpawnMonsterData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.spawn {
	public class SpawnMonsterDataCollection : ViewDataCollection<SpawnMonsterData> {
		public SpawnMonsterDataCollection (RawNode node) : base (node) {
		}

		protected override SpawnMonsterData Factory (string key) {
			return new SpawnMonsterData (node.GetNode (key, '/'));
		}
	}
}
