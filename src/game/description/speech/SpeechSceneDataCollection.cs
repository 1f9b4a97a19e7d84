/*
 * Builds each SpeechSceneData entry from the child node under the requested key, through the base
 * collection's Factory hook.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.speech {
	public class SpeechSceneDataCollection : ViewDataCollection<SpeechSceneData> {
		public SpeechSceneDataCollection (RawNode node) : base (node) {
		}

		protected override SpeechSceneData Factory (string key) {
			return new SpeechSceneData (node.GetNode (key, '/'));
		}
	}
}
