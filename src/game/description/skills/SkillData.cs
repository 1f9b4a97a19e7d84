/*
 * Turns one skill node into typed settings: timing, cost, target need, sounds and text ids. It
 * resolves its effects, an optional weapon and a summoned character by name through DataRepo while
 * the constructor runs, so the effect, weapon and character collections must already be readable
 * when a skill is built.
 */
using System.Collections.Generic;
using Assets.game.description._base;
using Assets.game.description.effect;
using Assets.game.description.shooting.weapon;
using Assets.game.description.character;

using TalteRel.common;

namespace Assets.game.description.skills {
	public class SkillData : ViewData {
		public SkillData (RawNode node) : base (node) {
			this.cooldownTime = node.GetFloat ("cooldown", 0);
			this.duration = node.GetFloat ("duration", 0);
			this.reqTarget = node.GetBool ("req_target", false);
			this.cost = node.GetInt ("cost", 0);
			// summonCount defaults to 1, not 0, so a skill without summon_count counts one summon.
			this.summonCount = node.GetInt ("summon_count", 1);

			// Effect names are resolved and appended in order. This loop has no CheckKey guard of
			// the kind used for effects in AmmoData.
			foreach (var effect in node.GetStringArray ("effects")) {
				this.effectDatas.Add (DataRepo.effectCollection [effect]);
			}

			this.icon = node.GetString ("icon", string.Empty);
			// The weapon lookup runs only for a non-empty name. Otherwise weaponData stays null.
			if (node.GetString ("weapon", string.Empty) != string.Empty) {
				this.weaponData = DataRepo.weaponCollection [node.GetString ("weapon", string.Empty)];
			}

			// The summon character is looked up with the string as read, with no emptiness check
			// before it.
			this.characterData = DataRepo.characterCollection [node.GetString ("summon", string.Empty)];
			this.activateSound = node.GetStringArray ("activate_sound");
			this.cooldownSound = node.GetStringArray ("cooldown_sound");
			this.rollbackSound = node.GetStringArray ("rollback_sound");

			this.textNameId = node.GetString ("text_name_id", string.Empty);
			this.textDescriptionId = node.GetString ("text_description_id", string.Empty);

			this.preUseTime = node.GetFloat("preuse_time", 0);
		}

		public float cooldownTime { get; private set; }
		public float preUseTime { get; private set; }
		public float duration { get; private set; }
		public string icon { get; private set; }
		public WeaponData weaponData { get; private set; }
		public bool reqTarget { get; private set; }
		public int cost { get; private set; }
		public string[] activateSound { get; private set; }
		public string[] cooldownSound { get; private set; }
		public string[] rollbackSound { get; private set; }
		public CharacterData characterData { get; private set; }
		public string textNameId { get; private set; }
		public string textDescriptionId { get; private set; }
		public int summonCount { get; private set; }

		public List<EffectData> effectDatas = new List<EffectData>();
	}
}
