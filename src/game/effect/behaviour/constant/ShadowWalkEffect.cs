/*
 * Gates the shadow-walk effect. Its apply, tick and cancel hooks add no behaviour here, so the
 * class only decides whether the effect may start.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.description;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.constant {
	class ShadowWalkEffect : EffectBase {
		public ShadowWalkEffect(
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
		/// Unlike the character effects that also test canApplyEffects, only the target's death
		/// blocks this one.
		/// </summary>
		public override bool CanApply() {
			return !target.subCharacter.health.died;
		}
	}
}
