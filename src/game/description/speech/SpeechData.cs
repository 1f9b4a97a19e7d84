/*
 * Holds one speech, which here consists only of its nested collection of scene entries.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.speech {
	public class SpeechData : ViewData {
		public SpeechData (RawNode node) : base (node) {
			this.speechScenes = new SpeechSceneDataCollection (node.GetNode ("scenes", '/'));
		}

		public SpeechSceneDataCollection speechScenes { get; private set; }
	}
}
