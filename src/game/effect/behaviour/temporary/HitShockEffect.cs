/*
 * Effect with no behaviour of its own: apply, tick and cancel all do nothing, so only its presence
 * on a target matters. CanApply allows it only for non-boss characters whose data has a positive
 * hitBreak.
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
	public class HitShockEffect : EffectBase
	{
		public HitShockEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
		{
		}

		protected override void OnTick()
		{
		}

		protected override void OnApply()
		{
		}

		protected override void OnCancel()
		{
		}

		public override bool CanApply()
		{
			return target.subCharacter.characterData.hitBreak > 0f && !target.subCharacter.characterData.boss;
		}
	}
}
