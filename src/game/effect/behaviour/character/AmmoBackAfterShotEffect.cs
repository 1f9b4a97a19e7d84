/*
 * Raises a probability value stored in effectValues under this effect's type while the effect is
 * active. The probability comes from the probability parameter, and the value goes back down when
 * the effect is cancelled. The effect applies only to characters that accept effects and are
 * alive.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.character {
	public class AmmoBackAfterShotEffect : EffectBase {
		private readonly float probability;

		public AmmoBackAfterShotEffect (
			Character target,
			CommonCharacterData caster,
			string type,
			string addType,
			Dictionary<string, object> additionParams,
			string inflictionType,
			float tickTime) 
			: base (target, caster, type, addType, additionParams, inflictionType, tickTime) {

			// The entry is seeded with 0f, a float, because OnApply and OnCancel unbox it with a
			// float cast. A boxed int there would throw an InvalidCastException.
			if (!effectValues.ContainsKey (type)) {
				effectValues [type] = 0f;
			}

			this.probability = Convert.ToSingle (additionParams ["probability"]);
		}
		
		protected override void OnTick () {
		}

		protected override void OnApply () {
			// Apply and cancel are symmetric. With two applies of 0.2 and 0.3 on the same entry,
			// it reads 0.5, and cancelling the first brings it back to 0.3.
			effectValues [this.type] = (float) effectValues [this.type] + this.probability;
		}

		protected override void OnCancel() {
			effectValues [this.type] = (float) effectValues [this.type] - this.probability;
		}

		public override bool CanApply() {
			return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
		}
	}
}
