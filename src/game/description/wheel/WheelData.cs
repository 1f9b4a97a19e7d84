/*
 * Reads one wheel node: its prefab name and the nested collection of weighted wheel effect entries
 * built from the effects sub-node.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.wheel {
	public class WheelData : ViewData {
		public WheelData (RawNode node) : base (node) {
			this.prefab = node.GetString ("prefab", string.Empty);
			this.wheelDataEffectsCollection = new WheelDataEffectCollection (node.GetNode ("effects", '/'));
		}

		public WheelDataEffectCollection wheelDataEffectsCollection { get; private set; }
		public string prefab { get; private set; }
	}
}
