/*
 * Builds each AmmoData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.shooting.ammo {
	public class AmmoDataCollection : ViewDataCollection<AmmoData> {
		public AmmoDataCollection (RawNode node) : base (node) {
		}

		protected override AmmoData Factory (string key) {
			return new AmmoData (node.GetNode (key, '/'));
		}
	}
}
