/*
 * Reads one speech scene: the image, the name and text ids, the text speed and the auto-switch
 * time. The strings default to empty and the numbers to 0. nextScene is stored only as a key
 * string and is not resolved here.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.speech {
	public class SpeechSceneData : ViewData {
		public SpeechSceneData (RawNode node) : base (node) {
			this.nameId = node.GetString ("name_id", string.Empty);
			this.image = node.GetString ("image", string.Empty);
			this.textId = node.GetString ("text_id", string.Empty);
			this.textSpeed = node.GetFloat ("text_speed", 0);
			this.autoSwitchTime = node.GetFloat ("auto_switch_time", 0);
			this.nextScene = node.GetString ("next_scene", string.Empty);
		}

		public string image { get; private set; }
		public string textId { get; private set; }
		public float textSpeed { get; private set; }
		public float autoSwitchTime { get; private set; }
		public string nextScene { get; private set; }
		public string nameId { get; private set; }
	}
}
