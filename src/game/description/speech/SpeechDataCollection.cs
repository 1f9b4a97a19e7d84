/*
 * Builds each SpeechData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.speech {
	public class SpeechDataCollection : ViewDataCollection<SpeechData> {
		public SpeechDataCollection (RawNode node) : base (node) {
		}

		protected override SpeechData Factory (string key) {
			return new SpeechData (node.GetNode (key, '/'));
		}
	}
}
