/*
 * Completes when lastBoss is killed on the given difficulty in a run that lost no sub-character
 * after entering the level at startProgress. Entering that level on that difficulty clears the
 * fail flag, and losing a sub-character on that difficulty sets it. The boss's death completes
 * only while the flag is clear. The flag is restored from the node and saved back by Serialize,
 * and each change notifies listeners.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class PassGameWithoutMaskLoseAchievement : AchievementBase
    {
        private bool fail;
        private readonly int difficulty;
        private Character character;
        private readonly int startProgress;
        private readonly string lastBoss;

        public PassGameWithoutMaskLoseAchievement(RawNode node, int difficulty, int startProgress, string lastBoss,
            string achievementId) : base(node, achievementId)
        {
            this.lastBoss = lastBoss;
            this.startProgress = startProgress;
            this.difficulty = difficulty;
            fail = node.GetBool("fail");
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.onLoseSubCharacter += CharacterOnLose;
            character.onEnterLevel += CharacterOnEnterLevel;
            Assets.game.manager.CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            // All three conditions are read at the moment of the boss's death.
            if (!fail && subCharacter.characterData.id == lastBoss && difficulty == Player.gameDifficulty)
                Completed();
        }

        private void CharacterOnEnterLevel()
        {
            if (Player.gameDifficulty != difficulty || Player.progress != startProgress)
                return;
            fail = false;
            UpdateState();
        }

        private void CharacterOnLose(SubCharacter subCharacter, string s)
        {
            // Losses on other difficulties are ignored, so they cannot spoil a run on this one.
            if (Player.gameDifficulty != difficulty)
                return;
            fail = true;
            UpdateState();
        }

        public override void Detach()
        {
            // Character is null before Attach and after a Detach, so nothing is subscribed then.
            if (character != null)
            {
                character.onLoseSubCharacter -= CharacterOnLose;
                character.onEnterLevel -= CharacterOnEnterLevel;
                Assets.game.manager.CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
                // Clearing the reference makes a repeated Detach, such as one from Drop after
                // Completed has already detached, do nothing.
                character = null;
            }
        }

        public override object Serialize()
        {
            var dict = Dict(base.Serialize());
            dict.Add("fail", fail);
            return dict;
        }
    }
}
