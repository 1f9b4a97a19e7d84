/*
 * Gates the impulse effect. Its apply, tick and cancel hooks add no behaviour here, so the class
 * only decides which targets may receive it.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.instant {
	public class ImpulseEffect : EffectBase {
		public ImpulseEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {

		}

		protected override void OnApply() {

		}

		protected override void OnCancel() {

		}

		protected override void OnTick() {
		}

		/// <summary>
		/// Requires forceResistance to be true and rejects dead, construct and boss targets. All
		/// four values are read from the target's sub-character at each call.
		/// </summary>
		public override bool CanApply() {
			return this.target.subCharacter.characterData.forceResistance &&
				   !this.target.subCharacter.health.died &&
				   !this.target.subCharacter.characterData.construct &&
				   !this.target.subCharacter.characterData.boss;
		}
	}
}
