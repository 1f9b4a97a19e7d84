/*
 * Deals damage of a configured type each tick, using the strongest of all stacked sources of the
 * same effect type. Each source stores power × caster damage under its addType in
 * effectValues[type]. SetMax then writes the largest stored value to effectValues[type +
 * "_value"], which OnTick reads.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using System;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.dot {
	public class DamageOverTimeEffect : EffectBase {
		readonly string damageType;

		public DamageOverTimeEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {
			// The per-type table is created only when absent, so a table that already exists is
			// kept.
			if (!effectValues.ContainsKey(type)) {
				effectValues.Add(type, new Dictionary<string, object>());
			}

			this.damageType = (string)additionParams["damage_type"];
		}

		protected override void OnApply() {
			var flameTypes = ToDict(effectValues[type]);
			// The indexer overwrites, so one addType never stacks with itself; e.g. power 0.5 with
			// caster damage 20 stores 10.
			flameTypes[addType] = Convert.ToSingle(additionParams["power"]) * caster.damage;
			SetMax();
		}

		protected override void OnCancel() {
			ToDict(effectValues[type]).Remove(addType);
			SetMax();
		}

		/// <summary>
		/// The result is floored at 0, and an empty table writes 0 rather than removing the key, so
		/// OnTick still finds the key.
		/// </summary>
		void SetMax() {
			var max = 0f;
			foreach (var pair in ToDict(effectValues[type])) {
				var value = (float)pair.Value;
				if (max < value) {
					max = value;
				}
			}
			effectValues[type + "_value"] = max;
		}

		protected override void OnTick() {
			// Convert.ToInt32 rounds to the nearest integer, with ties to even: 10.5 gives 10 and
			// 11.5 gives 12.
			var health = Convert.ToInt32(effectValues[type + "_value"]);
			target.subCharacter.health.Injure(health, this.damageType);
		}

		/// <summary>
		/// Constructs are excluded, together with dead targets and targets that disallow effects.
		/// </summary>
		public override bool CanApply() {
			return this.target.subCharacter.characterData.canApplyEffects &&
				   !this.target.subCharacter.health.died &&
				   !this.target.subCharacter.characterData.construct;
		}
	}
}
