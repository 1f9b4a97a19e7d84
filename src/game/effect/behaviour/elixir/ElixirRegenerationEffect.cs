/*
 * Defines an elixir regeneration effect that can always be applied. Its apply, tick and cancel
 * hooks add no behaviour here.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.elixir {
	class ElixirRegenerationEffect : EffectBase {
		public ElixirRegenerationEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {
		}

		protected override void OnTick() {
		}

		protected override void OnApply() {
		}

		protected override void OnCancel() {
		}

		/// <summary>
		/// Accepts without looking at the target, so neither canApplyEffects nor death blocks it.
		/// </summary>
		public override bool CanApply() {
			return true;
		}
	}
}
