/*
 * Builds each WheelEffectData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.wheel {
	public class WheelDataEffectCollection : ViewDataCollection<WheelEffectData> {
		public WheelDataEffectCollection (RawNode node) : base (node) {
		}

		protected override WheelEffectData Factory (string key) {
			return new WheelEffectData (node.GetNode (key, '/'));
		}
	}
}
