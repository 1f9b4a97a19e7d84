/*
 * An effect that can always be applied and does nothing itself: its constructor only forwards
 * arguments to EffectBase, and its apply, tick and cancel hooks are empty.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.scripts.reactive.core;

namespace Assets.game.effect.behaviour {
	public class FakeEffect : EffectBase {
		public FakeEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {
		}

		protected override void OnCancel() {
		}

		protected override void OnTick() {
		}

		protected override void OnApply() {
		}

		/// <summary>
		/// Returns true with no check of the target, so neither canApplyEffects nor death blocks
		/// it.
		/// </summary>
		public override bool CanApply() {
			return true;
		}
	}
}
