/*
 * Records one source's resistance against a damage type and keeps a combined resistance value for
 * that type in effectValues. The constructor creates the nested tables
 * effectValues["resist"][resistType] only when they are absent, so it reuses tables that already
 * exist. OnApply stores this effect's power under "type_addType" and OnCancel removes it. Both
 * then call Calc, which rewrites "resist_<resistType>_value" from whatever entries remain.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using System;
using Assets.game.description;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.character {
	public class ResistDamageEffect : EffectBase {
		readonly string resistType;
		readonly float power;

		readonly Dictionary<string, object> resistDict;
		readonly Dictionary<string, object> resistTypeDict;

		public ResistDamageEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {
			// Both parameters must be present: a missing key throws KeyNotFoundException, and
			// resist_type must hold a string for the cast to succeed.
			this.resistType = (string)(additionParams["resist_type"]);
			this.power = Convert.ToSingle(additionParams["power"]);

			if (!effectValues.ContainsKey("resist")) {
				effectValues.Add("resist", new Dictionary<string, object>());
			}

			// The inner table was created just above when absent, so the lookups here and on
			// resistType cannot miss.
			this.resistDict = ToDict(this.effectValues["resist"]);
			if (!this.resistDict.ContainsKey(this.resistType)) {
				this.resistDict.Add(this.resistType, new Dictionary<string, object>());
			}

			this.resistTypeDict = ToDict(this.resistDict[this.resistType]);
		}

		protected override void OnApply() {
			// Indexer assignment rather than Add, so applying the same type and addType again
			// overwrites the entry instead of throwing.
			this.resistTypeDict[this.type + "_" + this.addType] = this.power;
			this.Calc();
		}

		protected override void OnCancel() {
			this.resistTypeDict.Remove(this.type + "_" + this.addType);
			this.Calc();
		}

		/// <summary>
		/// Largest entry, floored at 0, so a table of only negative entries gives 0; e.g. -0.2 and
		/// -0.4 give 0.
		/// </summary>
		float GetMax() {
			var max = 0f;

			foreach (var pair in this.resistTypeDict) {
				// Entries are unboxed as float, matching the float power that OnApply writes.
				var value = (float)pair.Value;
				if (max < value) {
					max = value;
				}
			}

			return max;
		}

		/// <summary>
		/// Smallest entry, capped at 0, so only negative entries lower it; e.g. 0.3 and -0.2 give
		/// -0.2, and all-positive entries give 0.
		/// </summary>
		float GetMin() {
			var min = 0f;

			foreach (var pair in this.resistTypeDict) {
				var value = (float)pair.Value;
				if (min > value) {
					min = value;
				}
			}

			return min;
		}

		/// <summary>
		/// Combined value is strongest penalty plus strongest bonus, e.g. entries 0.3, 0.5, -0.2
		/// give -0.2 + 0.5 = 0.3; an empty table removes the value.
		/// </summary>
		void Calc() {
			if (this.resistTypeDict.Count == 0) {
				effectValues.Remove("resist_" + this.resistType + "_value");
				return;
			}

			effectValues["resist_" + this.resistType + "_value"] = GetMin() + GetMax();
		}

		protected override void OnTick() {
		}

		/// <summary>
		/// Refused when the target's data disallows effects or the target has died.
		/// </summary>
		public override bool CanApply() {
			return this.target.subCharacter.characterData.canApplyEffects &&
				   !this.target.subCharacter.health.died;
		}
	}
}
