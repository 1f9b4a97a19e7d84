/*
 * Builds each ExplosionData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.shooting.explosion {
	public class ExplosionDataCollection : ViewDataCollection<ExplosionData> {
		public ExplosionDataCollection (RawNode node) : base (node) {
		}

		protected override ExplosionData Factory (string key) {
			return new ExplosionData (node.GetNode (key, '/'));
		}
	}
}
