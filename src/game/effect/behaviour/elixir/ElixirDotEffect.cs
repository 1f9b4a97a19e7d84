/*
 * Injures the target by a fixed integer power, with damage type "elixir", on every tick. CanApply
 * always accepts.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using System;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.elixir {
	class ElixirDotEffect : EffectBase {
		int power;

		public ElixirDotEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {
			// Read once and converted with Convert.ToInt32, so a fractional power is rounded to an
			// integer.
			this.power = Convert.ToInt32(additionParams["power"]);
		}

		protected override void OnTick() {
			target.subCharacter.health.Injure(power, "elixir");
		}

		protected override void OnApply() {
		}

		protected override void OnCancel() {
		}

		/// <summary>
		/// No check of effects permission or death, so even a dead target accepts this effect.
		/// </summary>
		public override bool CanApply() {
			return true;
		}
	}
}
