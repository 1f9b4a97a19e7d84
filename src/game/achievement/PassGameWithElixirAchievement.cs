/*
 * Completes when lastBoss is killed while the hub's current elixir id equals elixirId. It checks
 * each enemy death reported between Attach and Detach and saves nothing beyond the base fields.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    public class PassGameWithElixirAchievement : AchievementBase
    {
        private readonly string lastBoss;
        private readonly string elixirId;

        public PassGameWithElixirAchievement(RawNode node, string lastBoss, string elixirId, string achievementId) :
            base(node, achievementId)
        {
            this.lastBoss = lastBoss;
            this.elixirId = elixirId;
            global = true;
        }

        public override void Check()
        {
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            // The comparison is exact and ordinal, and the elixir is read when the boss dies.
            if (subCharacter.characterData.id == lastBoss && Player.hub.currentElixir.elixirId == elixirId)
                Completed();
        }

        public override void Attach()
        {
            Assets.game.manager.CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
        }

        public override void Detach()
        {
            Assets.game.manager.CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
        }
    }
}
