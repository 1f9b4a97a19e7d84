/*
 * Turns gameplay requests into calls on a target's effect list, tagging each one as "instant",
 * "constant" or "temporary". The typed helpers pass tick counts and tick times straight through.
 * Apply instead works from an EffectData record: it first rolls the record's probability and, when
 * there is a cooldown, checks and stamps CooldownManager for the checkerHash and effect id. Extra
 * arguments arrive as a flat key, value, key, value list.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description.effect;
using Assets.game.manager;
using Assets.game.util;

namespace Assets.game.effect
{
	public static class EffectUtil
	{
		public static List<EffectBase> FindEffectsByType(string type, Character target)
		{
			return target.effects.FindEffectsByType(type);
		}

		public static void ApplyInstant(Character target, CommonCharacterData caster, string type, string addType, params object[] additionParams)
		{
			// Zero ticks and zero tick time; EffectBase.Tick ignores instant effects in any case.
			target.effects.AddEffect(caster, type, addType, 0, 0f, EffectUtil.CreateAdditionParams(additionParams), "instant", null);
		}

		public static void ApplyConstant(Character target, CommonCharacterData caster, string type, string addType, float tickTime, params object[] additionParams)
		{
			target.effects.AddEffect(caster, type, addType, 0, tickTime, EffectUtil.CreateAdditionParams(additionParams), "constant", null);
		}

		public static void RemoveConstant(Character target, string type, string addType)
		{
			target.effects.RemoveEffect(type, addType, "constant");
		}

		public static void ApplyTemporary(Character target, CommonCharacterData caster, string type, string addType, int ticksCount, float tickTime, params object[] additionParams)
		{
			target.effects.AddEffect(caster, type, addType, ticksCount, tickTime, EffectUtil.CreateAdditionParams(additionParams), "temporary", null);
		}

		public static void RemoveTemporary(Character target, string type, string addType)
		{
			target.effects.RemoveEffect(type, addType, "temporary");
		}

		public static void Apply(Character target, CommonCharacterData caster, EffectData effectData, int? checkerHash = null, params object[] additionParams)
		{
			if (!RandomUtil.Check(effectData.probability))
			{
				return;
			}
			if (effectData.cooldown > 0f)
			{
				// A cooldown needs a key to be tracked by, so a call without checkerHash throws
				// instead of skipping.
				if (checkerHash == null)
				{
					throw new Exception("Apply: if (checkerHash == null)");
				}
				float timePassed = CooldownManager.GetTimePassed(checkerHash.Value, effectData.id);
				// With a cooldown of 2 and 1.5 seconds since the last stamp, nothing is applied.
				// The timestamp is refreshed only when the effect actually goes through.
				if (timePassed < effectData.cooldown)
				{
					return;
				}
				CooldownManager.SetTimestamp(checkerHash.Value, effectData.id);
			}
			target.effects.AddEffect(caster, effectData, EffectUtil.CreateAdditionParams(additionParams));
		}

		public static void Remove(Character target, EffectData effectData)
		{
			target.effects.RemoveEffect(effectData.type, effectData.addType, effectData.inflictionType);
		}

		private static Dictionary<string, object> CreateAdditionParams(params object[] additionParams)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			// Pairs are read in steps of two, so ("power", 0.5f) becomes {power: 0.5}. Each key is
			// cast to string, and a repeated key keeps its last value.
			if (additionParams != null && additionParams.Length > 1)
			{
				for (int i = 0; i < additionParams.Length; i += 2)
				{
					result[(string)additionParams[i]] = additionParams[i + 1];
				}
			}
			return result;
		}
	}
}
