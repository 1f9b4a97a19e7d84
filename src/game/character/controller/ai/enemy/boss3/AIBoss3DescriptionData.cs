/*
 * Extends the radial mage description with the boss-three settings read from a RawNode: two summon
 * pools with their count arrays, a delay range between summons, and the phase schedule.
 */
using Assets.game.character.controller.ai.enemy.radialMage;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.boss3 {
    public class AIBoss3DescriptionData : AIRadialMageDataDescription {
        public readonly int[] summonMonsterCount;
        public readonly string summonedMonster;
        public readonly int[] summonMonster2Count;
        public readonly string[] summonedMonster2;
        public readonly float[] nextSummonTimeRange;
            
        /// <summary>
        /// phasesOrder and phasesTiming are read pairwise at the same index by
        /// AIFinalBossController. Each order value 1 to 5 picks a phase, and the timing at that
        /// index is passed to it.
        /// </summary>
        public int[] phasesOrder;
        public float[] phasesTiming;

        public AIBoss3DescriptionData(RawNode node) : base(node) {
            this.nextSummonTimeRange = node.GetFloatArray("next_summon_time_range");
            this.summonMonsterCount = node.GetIntArray("summon_monster_count");
            // Falls back to an empty string when the key is absent.
            this.summonedMonster = node.GetString("summon_monster", string.Empty);
            this.summonMonster2Count = node.GetIntArray("summon_monster2_count");
            // Phase 5 picks one name from this array at random for each summon wave.
            this.summonedMonster2 = node.GetStringArray("summon_monster2");
            this.phasesOrder = node.GetIntArray("phases_order");
            this.phasesTiming = node.GetFloatArray("phases_timing");
        }
    }
}
