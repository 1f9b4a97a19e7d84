/*
 * Champion AI settings read from a RawNode: a skill timer tick plus, for each of two skills, a use
 * probability, a cooldown and a use time. Every value defaults to 0 when its key is missing.
 */
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.champions {
    public class AIChampionDataDescription : AIWorkObjectDescription {
        public readonly float skill0Probability;
        public readonly float skill1Probability;
        public readonly float skillTimerTick;
        public readonly float skill0Cooldown;
        public readonly float skill0UseTime;
        public readonly float skill1Cooldown;
        public readonly float skill1UseTime;

        public AIChampionDataDescription(RawNode node) : base(node) {
            // AIChampionFastPhase waits this many seconds between skill rolls.
            this.skillTimerTick = node.GetFloat("skill_timer_tick", 0);
            this.skill0Probability = node.GetFloat("skill_0_probability", 0);
            // AIChampionFastPhase rolls this only when the skill 0 roll fails.
            this.skill1Probability = node.GetFloat("skill_1_probability", 0);
            this.skill0Cooldown = node.GetFloat("skill_0_cooldown", 0);
            this.skill1Cooldown = node.GetFloat("skill_1_cooldown", 0);
            this.skill0UseTime = node.GetFloat("skill_0_use_time", 0);
            this.skill1UseTime = node.GetFloat("skill_1_use_time", 0);
        }
    }
}
