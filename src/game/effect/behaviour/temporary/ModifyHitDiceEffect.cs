/*
 * Raises a shared float under the effect type by power and, on apply, also heals each sub
 * character. Heal amounts come from max health before the value is raised but are applied
 * afterwards, so each heal follows the earlier maximum. Cancel lowers only the value; the health
 * gained on apply is not taken back.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.effect.behaviour.temporary
{
	internal class ModifyHitDiceEffect : EffectBase
	{
		private readonly float power;

		public ModifyHitDiceEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
		{
			if (!this.effectValues.ContainsKey(type))
			{
				this.effectValues[type] = 0f;
			}
			this.power = Convert.ToSingle(additionParams["power"]);
		}

		protected override void OnTick()
		{
		}

		protected override void OnApply()
		{
			Dictionary<SubCharacter, int> dictionary = new Dictionary<SubCharacter, int>();
			foreach (SubCharacter subCharacter in this.target.subCharacters.collection)
			{
				// With max health 80 and power 0.25, the heal is 20; the int cast truncates toward
				// zero.
				dictionary.Add(subCharacter, (int)(subCharacter.health.GetMaxHealth() * this.power));
			}
			this.effectValues[this.type] = (float)this.effectValues[this.type] + this.power;
			foreach (KeyValuePair<SubCharacter, int> keyValuePair in dictionary)
			{
				keyValuePair.Key.health.Heal(keyValuePair.Value);
			}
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
