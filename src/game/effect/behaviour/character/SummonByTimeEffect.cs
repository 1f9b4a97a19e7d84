/*
 * Carries the parameters of a timed summon effect. Its apply, tick and cancel hooks add no
 * behaviour here, so the class only gates whether the effect may start: the target must accept
 * effects and be alive.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.description;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.character {
	class SummonByTimeEffect : EffectBase {
		public SummonByTimeEffect(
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
		/// Both conditions are read from the target's sub-character at each call, so a target that
		/// has died fails the next check.
		/// </summary>
		public override bool CanApply() {
			return this.target.subCharacter.characterData.canApplyEffects &&
				   !this.target.subCharacter.health.died;
		}
	}
}
