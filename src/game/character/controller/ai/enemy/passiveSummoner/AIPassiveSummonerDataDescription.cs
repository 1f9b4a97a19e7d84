/*
 * Reads summoner settings on top of the shared AI settings: a range for the delay before the next
 * summon, a range for how many monsters one summon creates, and the summoned monster id (default
 * empty).
 */
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.passiveSummoner
{
    public class AIPassiveSummonerDataDescription : AIWorkObjectDescription
    {
        public readonly float[] nextSummonTimeRange;
        public readonly int[] summonMonsterCount;
        public readonly string summonedMonster;

        public AIPassiveSummonerDataDescription(RawNode node) : base(node)
        {
            nextSummonTimeRange = node.GetFloatArray("next_summon_time_range");
            summonMonsterCount = node.GetIntArray("summon_monster_count");
            summonedMonster = node.GetString("summon_monster", string.Empty);
        }
    }
}
