/*
 * Reads one wheel entry: an effect id and a text id kept as plain strings, and an integer
 * proportion that defaults to 0. Nothing is resolved through DataRepo here.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.wheel {
	public class WheelEffectData : ViewData {
		public WheelEffectData (RawNode node) : base (node) {
			this.effectId = node.GetString ("effect", string.Empty);
			this.proportion = node.GetInt ("proportion", 0);
			this.textId = node.GetString ("text", string.Empty);
		}

		public string effectId { get; private set; }
		public int proportion { get; private set; }
		public string textId { get; private set; }
	}
}
