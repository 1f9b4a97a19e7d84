/*
 * Adds its power parameter to a float total under the effect type in the target's shared
 * effectValues and subtracts it on cancel, so resist effects active at the same time add up.
 * StunEffect.CanApply reads an entry named stun_resist from that same dictionary as its resist
 * chance.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using System;
using System.Collections.Generic;

namespace Assets.game.effect.behaviour.temporary
{
	public class StunResistEffect : EffectBase
	{
		private readonly float power;

		public StunResistEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
		{
			// The entry starts at zero when the first instance is built, so later apply and cancel
			// can cast it without a check.
			if (!this.effectValues.ContainsKey(type))
			{
				this.effectValues[type] = 0f;
			}
			this.power = Convert.ToSingle(additionParams["power"]);
		}

		protected override void OnCancel()
		{
			this.effectValues[this.type] = (float)this.effectValues[this.type] - this.power;
		}

		protected override void OnTick()
		{
		}

		protected override void OnApply()
		{
			this.effectValues[this.type] = (float)this.effectValues[this.type] + this.power;
		}

		public override bool CanApply()
		{
			return this.target.subCharacter.characterData.canApplyEffects && !this.target.subCharacter.health.died;
		}
	}
}
