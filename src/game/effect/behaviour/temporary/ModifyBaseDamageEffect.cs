/*
 * Adds a flat power value, read from the "power" addition parameter, to a float total kept under
 * the effect type in the target's effectValues. Cancel subtracts the same amount, so stacked
 * instances add up. The entry is created at zero during construction, before apply. Constructs,
 * dead characters and targets with canApplyEffects false are refused.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.effect.behaviour.temporary
{
	internal class ModifyBaseDamageEffect : EffectBase
	{
		private readonly float power;

		public ModifyBaseDamageEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
		{
			if (!this.effectValues.ContainsKey(type))
			{
				this.effectValues[type] = 0f;
			}
			// Convert.ToSingle accepts any boxed number, such as an int or double, where a direct
			// float unboxing would throw.
			this.power = Convert.ToSingle(additionParams["power"]);
		}

		protected override void OnTick()
		{
		}

		protected override void OnApply()
		{
			this.effectValues[this.type] = (float)this.effectValues[this.type] + this.power;
		}

		protected override void OnCancel()
		{
			this.effectValues[this.type] = (float)this.effectValues[this.type] - this.power;
		}

		public override bool CanApply()
		{
			return this.target.subCharacter.characterData.canApplyEffects && !this.target.subCharacter.health.died && !this.target.subCharacter.characterData.construct;
		}
	}
}
