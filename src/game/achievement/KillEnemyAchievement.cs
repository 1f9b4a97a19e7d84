/*
 * Completes on the first reported death of an enemy whose id is enemyId. It listens to the
 * character manager only between Attach and Detach and stores nothing beyond the base fields.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;
using Assets.game.description;

namespace Assets.game.achievement
{
    internal class KillEnemyAchievement : AchievementBase
    {
        private readonly string enemyId;

        public KillEnemyAchievement(RawNode node, string enemyId, string achievementId) : base(node, achievementId)
        {
            this.enemyId = enemyId;
            global = true;
        }

        private void OnEnemyDeath(SubCharacter subCharacter)
        {
            // Each death event is checked on its own; no count is kept.
            if (subCharacter.characterData.id == enemyId)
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
