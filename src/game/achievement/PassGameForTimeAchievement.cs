/*
 * Times a run from a given progress point to the last boss and completes if the boss dies on the
 * given difficulty within time. Entering a level at startProgress on that difficulty stamps the
 * start time and notifies listeners. The last boss's death compares the current Unix time with
 * that stamp. The stamp is read from the node's ts value and saved back by Serialize, so a run can
 * span sessions.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;
using Assets.game.util;

namespace Assets.game.achievement
{
    internal class PassGameForTimeAchievement : AchievementBase
    {
        private readonly int startProgress;
        private readonly double time;
        private Character character;
        private readonly string lastBoss;
        private readonly int difficulty;
        /// <summary>
        /// Overwritten on every matching level entry, so re-entering the start level restarts the
        /// timer.
        /// </summary>
        public double tsStart;

        public PassGameForTimeAchievement(RawNode node, int difficulty, int startProgress, double time, string lastBoss,
            string achievementId) : base(node, achievementId)
        {
            this.difficulty = difficulty;
            this.lastBoss = lastBoss;
            this.startProgress = startProgress;
            this.time = time;
            this.tsStart = node.GetDouble("ts");
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.onEnterLevel += CharacterOnEnterLevel;
            Assets.game.manager.CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
        }

        private void CharacterOnEnterLevel()
        {
            if (Player.gameDifficulty != difficulty || Player.progress != startProgress)
                return;
            tsStart = TimeValue.GetUnixTime();
            UpdateState();
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            // Elapsed time is in the units TimeValue.GetUnixTime returns; with time 3600 and a
            // start of 1000, a kill at 4500 (3500 elapsed) completes and one at 4700 (3700
            // elapsed) does not.
            if (subCharacter.characterData.id != lastBoss || difficulty != Player.gameDifficulty ||
                TimeValue.GetUnixTime() - tsStart > time)
                return;
            Completed();
        }

        public override void Detach()
        {
            character.onEnterLevel -= CharacterOnEnterLevel;
            Assets.game.manager.CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
            character = null;
        }

        public override object Serialize()
        {
            var dict = Dict(base.Serialize());
            dict.Add("ts", tsStart);
            return dict;
        }
    }
}
