/*
 * Turns one weapon node into typed settings. Most values come straight from the weapon node.
 * Damage, secondary ammo, multishot, queue and charge values come from named sub-nodes. Ammo and
 * effects are resolved by name through the DataRepo collections during construction, so the ammo
 * and effect collections must already be readable when a weapon is built. Swing and recoil have
 * non-zero defaults. Every other missing number defaults to zero, and every other missing flag to
 * false.
 */
using System.Collections.Generic;
using Assets.game.description._base;
using Assets.game.description.effect;
using Assets.game.description.shooting.ammo;

using TalteRel.common;

namespace Assets.game.description.shooting.weapon {
	public class WeaponData : ViewData {
		public WeaponData (RawNode node) : base (node) {
			this.reflectAmmo = node.GetBool ("reflect_ammo", false);
			this.usable = node.GetBool("usable", false);

			// Unlike the other settings, swing and recoil keep usable defaults when absent. A
			// weapon without recoil_power and recoil_time gets 20 and 0.15, and one without
			// swing_distance gets 0.3.
			this.swingPrefab = node.GetString ("swing_prefab", "prefab/weapon/shots/swing");

			this.swingDistance = node.GetFloat ("swing_distance", 0.3f);
			this.recoilPower = node.GetFloat ("recoil_power", 20f);
			this.recoilTime = node.GetFloat("recoil_time", 0.15f);

			// All damage numbers and the damage type come from the damage sub-node. The keys there
			// are normal, critical_factor, probability, distance and distance_factor.
			var damageNode = node.GetNode ("damage", '/');
            damage = damageNode.GetFloat("normal", 0);
			criticalFactor = damageNode.GetFloat("critical_factor", 0);
			criticalProbability = damageNode.GetFloat("probability", 0);
			damageByDistance = damageNode.GetFloat("distance", 0);
			distanceFactor = damageNode.GetFloat("distance_factor", 0);
			damageType = damageNode.GetString("type", string.Empty);

			// The secondary ammo name, its probability and the replace flag all come from the
			// secondary_ammo sub-node. The name is passed to the ammo collection as read.
			var secondaryAmmoNode = node.GetNode("secondary_ammo", '/');
			secondaryAmmo = DataRepo.ammoCollection [secondaryAmmoNode.GetString ("ammo", string.Empty)];
			secondaryAmmoProbability = secondaryAmmoNode.GetFloat("probability", 0);
			secondaryAmmoReplace = secondaryAmmoNode.GetBool("replace", false);

			this.aiming = node.GetBool ("aiming", false);
			this.shotPrefab = node.GetString ("shot_prefab", string.Empty);
			this.prefab = node.GetString ("prefab", string.Empty);
			this.handType = node.GetString ("hand_type", string.Empty);
			this.reloadTime = node.GetFloat ("reload_time", 0);
			this.fireRate = node.GetFloat ("fire_rate", 0);
			this.ammoAmount = node.GetInt ("ammo_amount", 0);
			this.capacity = node.GetInt ("capacity", 0);
			this.scatter = node.GetFloat ("scatter", 0);
			this.knockBack = node.GetFloat ("knockback", 0);

			// Amount, probability and angle come from the multishot sub-node. The following
			// multishot_randomize is read from the weapon node itself.
			var multishotNode = node.GetNode ("multishot", '/');
			this.multishotAmount = multishotNode.GetInt ("amount", 0);
			this.multishotProbability = multishotNode.GetFloat ("probability", 0);
			this.multishotAngle = multishotNode.GetFloat ("angle", 0);
			this.multishotRandomize = node.GetFloat ("multishot_randomize", 0);
			this.overheat = node.GetFloat ("overheat", 0);

			var queueNode = node.GetNode ("queue", '/');
			// queueAmountRange holds whatever integers the amount array lists. Its length is not
			// checked here.
			this.queueAmountRange = queueNode.GetIntArray ("amount");
			this.queueFireRate = queueNode.GetFloat ("fire_rate", 0);

			this.categories = node.GetStringArray ("categories");

			// Each effect is looked up only when its key is present. When the key is absent, the
			// property stays null.
			if (node.CheckKey ("reload_effect")) {
				this.reloadEffect = DataRepo.effectCollection [node.GetString ("reload_effect", string.Empty)];
			}

			if (node.CheckKey ("shot_effect")) {
				this.shotEffect = DataRepo.effectCollection [node.GetString ("shot_effect", string.Empty)];
			}

			if (node.CheckKey ("equip_effect")) {
				this.equipEffect = DataRepo.effectCollection [node.GetString ("equip_effect", string.Empty)];
			}

			// The main ammo is looked up only for a non-empty name. A weapon without one keeps
			// ammo null.
			if (!string.IsNullOrEmpty (node.GetString ("ammo", string.Empty))) {
                this.ammo = DataRepo.ammoCollection [node.GetString ("ammo", string.Empty)];
			}

			this.ammoBackProbability = node.GetFloat ("ammo_back_probability", 0);

			// The charge timing and its min and max factors come from the charge_mode sub-node.
			var chargeNode = node.GetNode ("charge_mode", '/');
			this.chargeTime = chargeNode.GetFloat ("time", 0);
			this.chargeMinFactor = chargeNode.GetFloat ("min_factor", 0);
			this.chargeMaxFactor = chargeNode.GetFloat ("max_factor", 0);

			this.firstSound = node.GetString ("first_sound", string.Empty);
			this.randomSound = node.GetStringArray ("random_sound");
			// The tail sound is stored under the key "tail", not "tail_sound".
			this.tailSound = node.GetString ("tail", string.Empty);

			this.randomSoundSecondarySound = node.GetStringArray ("random_sound_secondary");
			this.tailSecondarySound = node.GetString ("tail_secondary", string.Empty);

			this.shotCompleteSound = node.GetStringArray ("shot_complete");
			this.shotEmptySound = node.GetStringArray ("shot_empty");
			// setActiveSound is filled from the key "reload".
			this.setActiveSound = node.GetStringArray ("reload");

			this.sniperBeamSound = node.GetString ("sniper_beam_sound", string.Empty);
			this.soundNonInterrupt = node.GetBool("sound_non_interrupt", false);

			this.icon = node.GetString ("icon", string.Empty);
			this.name = node.GetString ("name", string.Empty);
			this.dps = node.GetFloat ("dps", 0);
			this.description = node.GetString ("description", string.Empty);

			this.impulse = node.GetFloat ("impulse", 0);
			this.ammoDust = node.GetString ("ammo_dust", string.Empty);

			// Effect names are resolved and appended in list order, in the same way as in
			// AmmoData. The lists exist already because their field initializers run before this
			// body.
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

			this.textNameId = node.GetString ("text_name_id", string.Empty);
			this.textDescriptionId = node.GetString ("text_description_id", string.Empty);
		}

		/// <summary>
		/// categories is a public field, not a property, so code outside this class can reassign it
		/// after construction.
		/// </summary>
		public string[] categories;
		public bool aiming { get; private set; }
		public bool reflectAmmo { get; private set; }
		public float damage { get; private set; }
		public float criticalFactor { get; private set; }
		public float criticalProbability { get; private set; }
		public float damageByDistance { get; private set; }
		public float distanceFactor { get; private set; }
		public string damageType { get; private set; }
		public string shotPrefab { get; private set; }
		public string prefab { get; private set; }
		public string handType { get; private set; }
		public float fireRate { get; private set; }
		public int ammoAmount { get; private set; }
		public int capacity { get; private set; }
		public float scatter { get; private set; }
		public float reloadTime { get; private set; }
		public int multishotAmount { get; private set; }
		public float multishotProbability { get; private set; }
		public float multishotAngle { get; private set; }
		public float multishotRandomize { get; private set; }
		public float overheat { get; private set; }
		public int[] queueAmountRange { get; private set; }
		public float queueFireRate { get; private set; }
		public EffectData reloadEffect { get; private set; }
		public EffectData shotEffect { get; private set; }
		public EffectData equipEffect { get; private set; }
		public float knockBack { get; private set; }

		public AmmoData ammo { get; private set; }
        public float ammoBackProbability { get; private set; }
		public float chargeTime { get; private set; }
		public float chargeMinFactor { get; private set; }
		public float chargeMaxFactor { get; private set; }

		public AmmoData secondaryAmmo { get; private set; }
        public float secondaryAmmoProbability { get; private set; }

		public string icon { get; private set; }
		public string name { get; private set; }
		public float dps { get; private set; }
		public string description { get; private set; }

		public string firstSound { get; private set; }
		public string[] randomSound { get; private set; }
		public string tailSound { get; private set; }

		public string[] randomSoundSecondarySound { get; private set; }
		public string tailSecondarySound { get; private set; }

		public string[] shotCompleteSound { get; private set; }
		public string[] shotEmptySound { get; private set; }
		public string[] setActiveSound { get; private set; }

		public string sniperBeamSound { get; private set; }
		public bool soundNonInterrupt { get; private set; }

		public float impulse { get; private set; }
		public string ammoDust { get; private set; }

		/// <summary>
		/// These lists are public fields. Callers can add to them or replace them after
		/// construction.
		/// </summary>
		public List<EffectData> hitEffects = new List<EffectData> ();
		public List<EffectData> killEffects = new List<EffectData> ();

		public string textNameId { get; private set; }
		public string textDescriptionId { get; private set; }

		public float recoilPower { get; private set; }
		public float recoilTime { get; private set; }
		public string swingPrefab { get; private set; }
		public float swingDistance { get; private set; }
		public bool secondaryAmmoReplace { get; private set; }
		public bool usable { get; private set; }
	}
}
