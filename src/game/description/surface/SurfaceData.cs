/*
 * Reads one surface node into its prefab, duration, sound type and string lists. Effects are kept
 * as raw names and are not resolved through DataRepo, unlike the effect lists in AmmoData.
 */
using Assets.game.description._base;
using TalteRel.common;

namespace Assets.game.description.surface {
	public class SurfaceData : ViewData {
		public SurfaceData (RawNode node) : base (node) {
			this.effects = node.GetStringArray ("effects");
			this.prefab = node.GetString ("prefab", string.Empty);
			this.duration = node.GetFloat ("duration", 0);
			this.sounds = node.GetStringArray ("sounds");
			this.soundType = node.GetString ("sound_type", string.Empty);
		}

		public string prefab { get; private set; }
		public string[] effects { get; private set; }
		public float duration { get; private set; }
		public string[] sounds { get; private set; }
		public string soundType { get; private set; }
	}
}
