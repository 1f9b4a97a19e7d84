/*
 * Extends the common AI description with the succubus's summon settings: the monster id to summon,
 * the count per summon and the limit on how many may exist, the delay before the next summon, and
 * the number of weapon-2 animation cycles.
 */
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss1 {
	public class AISuccubusDataDescription : AIWorkObjectDescription {
		public readonly int[] summonMonsterCount;
		public readonly string summonedMonster;
		public readonly float[] nextSummonPeriod;
		public int weapon2Cycles;
		public int summonLimit;

		public AISuccubusDataDescription(RawNode node) : base(node) {
			summonMonsterCount = node.GetIntArray("summon_monster_count");
			summonedMonster = node.GetString("summon_monster", string.Empty);
			nextSummonPeriod = node.GetFloatArray("next_summon_period");
			weapon2Cycles = node.GetInt("weapon2_cycles", 0);
			summonLimit = node.GetInt("summon_limit", 0);
		}
	}
}
