/*
 * Turns one ammo node into typed settings. Plain values are read with defaults of zero, false or
 * empty. Surface, explosion and effect entries are resolved by name through the DataRepo
 * collections while this constructor runs, so those collections must already be readable when an
 * ammo entry is built. The move section is kept as a raw node and is not parsed here.
 */
using System.Collections.Generic;
using Assets.game.description._base;
using Assets.game.description.effect;
using Assets.game.description.shooting.explosion;
using Assets.game.description.surface;
using Assets.game.util;
using TalteRel.common;

namespace Assets.game.description.shooting.ammo {
	public class AmmoData : ViewData {
		public AmmoData (RawNode node) : base (node) {
			this.prefab = node.GetString ("prefab", string.Empty);
			this.group = node.GetString ("group", string.Empty);
			this.noHitBreak = node.GetBool ("no_hit_break", false);

			// The surface lookup runs only for a non-empty name; otherwise surfaceData stays null.
			if (!string.IsNullOrEmpty (node.GetString ("surface", string.Empty))) {
				this.surfaceData = DataRepo.surfaceCollection [node.GetString ("surface", string.Empty)];
			}

			this.distanceBetween = node.GetFloat ("distance_between", 0);
			this.surfaceProbability = node.GetFloat ("surface_probability", 0);
			this.type = node.GetString ("type", string.Empty);
			this.ammoDust = node.GetString ("ammo_dust", string.Empty);
			this.soundDust = node.GetStringArray ("sound_dust");

			this.distance = node.GetFloat ("distance", 0);
			this.impulse = node.GetFloat ("impulse", 0);
			this.penetrate = node.GetInt ("penetrate", 0);
			this.ricochet = node.GetInt ("ricochet", 0);
			// Each listed effect name is resolved and appended in list order, so a name listed
			// twice is added twice. The lists already exist here because field initializers run
			// before the constructor body.
			if (node.CheckKey ("hit_effect")) {
				foreach (var hitEffect in node.GetStringArray("hit_effect")) {
					this.hitEffects.Add (DataRepo.effectCollection [hitEffect]);
				}
			}
			if (node.CheckKey ("kill_effect")) {
				foreach (var killEffect in node.GetStringArray("kill_effect")) {
					this.killEffects.Add (DataRepo.effectCollection [killEffect]);
				}
			}

			this.moveBehaviourNode = node.GetNode ("move", '/');

			// As with surface, explosion stays null when the name is missing or empty.
			if (!string.IsNullOrEmpty (node.GetString ("explosion", string.Empty))) {
				this.explosion = DataRepo.explosionCollection [node.GetString ("explosion", string.Empty)];
			}
		}

		public string prefab { get; private set; }
		public float distance { get; private set; }
		public float impulse { get; private set; }
		public int penetrate { get; private set; }
		public int ricochet { get; private set; }
		public float distanceBetween { get; private set; }
		public SurfaceData surfaceData { get; private set; }
		public float surfaceProbability { get; private set; }
		public ExplosionData explosion { get; private set; }
		public RawNode moveBehaviourNode { get; private set; }
		public string type { get; private set; }
		public string ammoDust { get; private set; }
		public string group { get; private set; }
		public string[] soundDust { get; private set; }
		public bool noHitBreak { get; private set; }

		public List<EffectData> hitEffects = new List<EffectData> ();
		public List<EffectData> killEffects = new List<EffectData> ();
	}
}
