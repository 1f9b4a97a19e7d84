/*
 * Reads an explosion node into its type, sound list, shake power and initial radius. A missing
 * initial_radius does not fall back to zero; it takes the value of SpriteUtil.GetTileSize().
 */
using Assets.game.description._base;
using Assets.game.util;
using TalteRel.common;

namespace Assets.game.description.shooting.explosion {
	public class ExplosionData : ViewData {
		public ExplosionData (RawNode node) : base (node) {
			this.initialRadius = node.GetFloat ("initial_radius", SpriteUtil.GetTileSize ());
			this.shakePower = node.GetFloat ("shake_power", 0);
			this.type = node.GetString ("type", string.Empty);
			this.soundExplosion = node.GetStringArray ("sound_explosion");
		}

		public string type { get; private set; }
		public string[] soundExplosion { get; private set; }
		public float shakePower { get; private set; }
		public float initialRadius { get; private set; }
	}
}
