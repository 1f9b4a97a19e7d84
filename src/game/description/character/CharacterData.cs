/*
 * Copies one character description out of a RawNode into properties with private setters, so after
 * construction it is read-only except for its three public list fields. Each scalar read passes
 * its own fallback value (an empty string, 0 or false). Weapon slots, skills and passive effects
 * are stored as description objects looked up by id in DataRepo, while the controller node and the
 * comma separated weapons string are kept unparsed for their readers.
 */
using System.Collections.Generic;
using Assets.game.description._base;
using Assets.game.description.effect;
using Assets.game.description.shooting.weapon;
using Assets.game.description.skills;

using TalteRel.common;

namespace Assets.game.description.character {
	/// <summary>
	/// Character (mask) description. Weapon, skill and effect ids are resolved through DataRepo,
	/// so those collections must be loaded before a character is first read.
	/// </summary>
	public class CharacterData : ViewData {
		/// <summary>
		/// Field initializers for skills, passiveEffects and states run before this body, so the
		/// Add calls below always find a list to append to.
		/// </summary>
		public CharacterData (RawNode node) : base (node) {
			this.prefab = node.GetString ("prefab", string.Empty);
			this.characterIcon = node.GetString ("character_icon", string.Empty);
			this.bloodPrefab = node.GetString ("blood_prefab", string.Empty);
			this.floorBlood = node.GetString ("floor_blood", string.Empty);
			this.explode = node.GetString ("explode", string.Empty);
			this.summon = node.GetString ("summon", string.Empty);

			this.damageSound = node.GetString ("damage_sound", string.Empty);
			this.selectSound = node.GetString ("select_sound", string.Empty);
			// Deaths, pains and steps are read as arrays of names, unlike the single damage and
			// select sounds above, and no fallback value is passed for them.
			this.deathsSound = node.GetStringArray ("deaths_sound");
			this.painsSound = node.GetStringArray ("pains_sound");
			this.stepsSound = node.GetStringArray ("steps_sound");

			this.walkSpeed = node.GetFloat ("walk_speed", 0);
			this.flySpeed = node.GetFloat ("fly_speed", 0);
			this.canWalk = node.GetBool ("can_walk", false);
			this.canFly = node.GetBool ("can_fly", false);
			this.defaultMoveType = node.GetString ("default_move_type", string.Empty);

			// Stored as read: nothing here combines hitDice with hitDicesCount or limits mana to
			// manaLimit.
			this.hitDice = node.GetInt ("hit_dice", 0);
			this.hitDicesCount = node.GetInt ("hit_dices_count", 0);
			this.baseDamage = node.GetInt ("base_damage", 0);
			this.hitBreak = node.GetFloat ("hit_break", 0);
			this.mana = node.GetInt ("mana", 0);
			this.manaLimit = node.GetInt ("mana_limit", 0);
			this.souls = node.GetInt ("souls", 0);
			this.addLuck = node.GetFloat ("add_luck", 0);
			this.noDrop = node.GetBool ("no_drop", false);

			this.boss = node.GetBool ("boss", false);
			this.champion = node.GetBool ("champion", false);
			this.construct = node.GetBool ("construct", false);
			this.follower = node.GetBool ("follower", false);
			this.usable = node.GetBool ("usable", false);
			this.forceResistance = node.GetBool ("force_resistance", false);
			this.canApplyEffects = node.GetBool ("can_apply_effects", false);

			// The AI reads its type and settings from this node.
			this.controller = node.GetNode ("controller", '/');

			// Only non-empty ids are looked up, so a slot without a weapon stays null.
			this.defaultWeapon = GetWeapon (node, "weapon");
			// Each slot is looked up on its own, so an empty weapon3 does not stop weapon4 from
			// loading.
			this.specialWeapon = GetWeapon (node, "special_weapon");
			this.weapon1 = GetWeapon (node, "weapon1");
			this.weapon2 = GetWeapon (node, "weapon2");
			this.weapon3 = GetWeapon (node, "weapon3");
			this.weapon4 = GetWeapon (node, "weapon4");
			this.weapon5 = GetWeapon (node, "weapon5");
			this.weapon6 = GetWeapon (node, "weapon6");
			// Comma separated weapon ids, split by the summoning skill.
			this.weapons = node.GetString ("weapons", string.Empty);

			// Unlike the weapon slots there is no empty check here: every listed id goes to the
			// skill indexer, and order and repeats are kept as listed.
			foreach (var skill in node.GetStringArray ("skills")) {
				this.skills.Add (DataRepo.skillCollection [skill]);
			}

			// Effects follow the same rule as skills: one entry per listed id, in list order.
			foreach (var effect in node.GetStringArray ("passive_effects")) {
				this.passiveEffects.Add (DataRepo.effectCollection [effect]);
			}

			// States cover consecutive arcs of the circle, starting at start_degrees.
			this.startDegrees = node.GetInt ("start_degrees", 0);
			// Each array element is wrapped in a new RawNode before parsing, and the list keeps
			// the node's order.
			foreach (var state in node.GetNode ("states", '/').array) {
				this.states.Add (new CharacterStateData (new RawNode (state)));
			}

			this.textNameId = node.GetString ("text_name_id", string.Empty);
			this.textDescriptionId = node.GetString ("text_description_id", string.Empty);
		}

		/// <summary>
		/// Example: a node with "weapon": "" or no weapon key yields null, while "weapon": "bow"
		/// yields DataRepo.weaponCollection["bow"].
		/// </summary>
		private static WeaponData GetWeapon (RawNode node, string key) {
			var weaponId = node.GetString (key, string.Empty);
			return string.IsNullOrEmpty (weaponId) ? null : DataRepo.weaponCollection [weaponId];
		}

		public string prefab { get; private set; }
		public string characterIcon { get; private set; }
		public string bloodPrefab { get; private set; }
		public string floorBlood { get; private set; }
		public string explode { get; private set; }
		public string summon { get; private set; }

		public string damageSound { get; private set; }
		public string selectSound { get; private set; }
		public string[] deathsSound { get; private set; }
		public string[] painsSound { get; private set; }
		public string[] stepsSound { get; private set; }

		public float walkSpeed { get; private set; }
		public float flySpeed { get; private set; }
		public bool canWalk { get; private set; }
		public bool canFly { get; private set; }
		public string defaultMoveType { get; private set; }

		public int hitDice { get; private set; }
		public int hitDicesCount { get; private set; }
		public int baseDamage { get; private set; }
		public float hitBreak { get; private set; }
		public int mana { get; private set; }
		public int manaLimit { get; private set; }
		public int souls { get; private set; }
		public float addLuck { get; private set; }
		public bool noDrop { get; private set; }

		public bool boss { get; private set; }
		public bool champion { get; private set; }
		public bool construct { get; private set; }
		public bool follower { get; private set; }
		public bool usable { get; private set; }
		public bool forceResistance { get; private set; }
		public bool canApplyEffects { get; private set; }

		/// <summary>
		/// Kept as the raw child node, so any AI setting is parsed by its reader, not here.
		/// </summary>
		public RawNode controller { get; private set; }

		public WeaponData defaultWeapon { get; private set; }
		public WeaponData specialWeapon { get; private set; }
		public WeaponData weapon1 { get; private set; }
		public WeaponData weapon2 { get; private set; }
		public WeaponData weapon3 { get; private set; }
		public WeaponData weapon4 { get; private set; }
		public WeaponData weapon5 { get; private set; }
		public WeaponData weapon6 { get; private set; }
		public string weapons { get; private set; }

		/// <summary>
		/// Public fields, not properties, so callers can replace or change these lists after
		/// construction.
		/// </summary>
		public List<SkillData> skills = new List<SkillData> ();
		public List<EffectData> passiveEffects = new List<EffectData> ();

		public int startDegrees { get; private set; }
		public List<CharacterStateData> states = new List<CharacterStateData> ();

		public string textNameId { get; private set; }
		public string textDescriptionId { get; private set; }
	}
}
