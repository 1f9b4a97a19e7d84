/*
 * Completes when the enemy with id "boss3" dies while the game difficulty equals the configured
 * difficulty. The check runs on each enemy death the character manager reports between Attach and
 * Detach.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class OpenEndingAchievement : AchievementBase
    {
        private readonly int difficulty;

        public OpenEndingAchievement(RawNode node, int difficulty, string achievementId) : base(node, achievementId)
        {
            this.difficulty = difficulty;
            global = true;
        }

        private void OnEnemyDeath(SubCharacter subCharacter)
        {
            // The boss id is fixed in code; only the difficulty comes from the constructor.
            if (subCharacter.characterData.id == "boss3" && Player.gameDifficulty == difficulty)
                Completed();
        }

        public override void Attach()
        {
            Assets.game.manager.CharacterManager.onEnemyDeath += OnEnemyDeath;
        }

        public override void Detach()
        {
            Assets.game.manager.CharacterManager.onEnemyDeath -= OnEnemyDeath;
        }

        public override void Check()
        {
        }
    }
}
