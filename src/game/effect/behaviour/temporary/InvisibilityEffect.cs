/*
 * Marks a character as invisible by keeping a reference count in the shared effectValues under the
 * effect type. Each apply adds one and each cancel subtracts one, and the entry is removed at
 * zero. As a result, the key's presence alone means at least one instance is active.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.description.effect;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using Pathfinding;

namespace Assets.game.effect.behaviour.temporary
{
	internal class InvisibilityEffect : EffectBase
	{
		public InvisibilityEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
		{
		}

		protected override void OnTick()
		{
		}

		protected override void OnApply()
		{
			if (!this.effectValues.ContainsKey(this.type))
			{
				this.effectValues[this.type] = 0;
			}
			// Two overlapping instances give a count of 2; the first cancel leaves 1, and the key
			// stays.
			this.effectValues[this.type] = (int)this.effectValues[this.type] + 1;
		}

		protected override void OnCancel()
		{
			this.effectValues[this.type] = (int)this.effectValues[this.type] - 1;
			if ((int)this.effectValues[this.type] == 0)
			{
				this.effectValues.Remove(this.type);
			}
		}

		public override bool CanApply()
		{
			return this.target.subCharacter.characterData.canApplyEffects && !this.target.subCharacter.health.died;
		}
	}
}
