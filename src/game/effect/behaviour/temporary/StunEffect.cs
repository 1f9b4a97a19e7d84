/*
 * Stun has no logic of its own, and its view does the visible work. CanApply first rolls the
 * target's shared stun_resist value, if present, and refuses the stun when that roll succeeds. It
 * then rules out constructs, bosses, dead characters and those with canApplyEffects false.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.util;
using System.Collections.Generic;

namespace Assets.game.effect.behaviour.temporary
{
	public class StunEffect : EffectBase
	{
		public StunEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
		{
		}

		protected override void OnApply()
		{
		}

		protected override void OnCancel()
		{
		}

		protected override void OnTick()
		{
		}

		public override bool CanApply()
		{
			if (this.effectValues.ContainsKey("stun_resist"))
			{
				if (RandomUtil.Check((float)this.effectValues["stun_resist"]))
				{
					return false;
				}
			}
			return this.target.subCharacter.characterData.canApplyEffects && !this.target.subCharacter.health.died && !this.target.subCharacter.characterData.construct && !this.target.subCharacter.characterData.boss;
		}
	}
}
