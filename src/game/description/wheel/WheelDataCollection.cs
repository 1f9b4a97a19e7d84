/*
 * Builds each WheelData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.wheel {
	public class WheelDataCollection : ViewDataCollection<WheelData> {
		public WheelDataCollection (RawNode node) : base (node) {
		}

		protected override WheelData Factory (string key) {
			return new WheelData (node.GetNode (key, '/'));
		}
	}
}
