/*
 * Builds each WeaponData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.shooting.weapon {
	public class WeaponDataCollection : ViewDataCollection<WeaponData> {
		public WeaponDataCollection (RawNode node) : base (node) {
		}

		protected override WeaponData Factory (string key) {
			return new WeaponData (node.GetNode (key, '/'));
		}
	}
}
