/*
 * Completes when lastBoss is killed while the hub's current elixir has an id starting with
 * "only_". The check runs on every enemy death between Attach and Detach, and nothing beyond the
 * base fields is saved.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class PassGameElixirOnlyMaskAchievement : AchievementBase
    {
        private readonly string lastBoss;

        public PassGameElixirOnlyMaskAchievement(RawNode node, string lastBoss, string achievementId) : base(
            node, achievementId)
        {
            this.lastBoss = lastBoss;
            global = true;
        }

        public override void Check()
        {
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            // The elixir is read at the moment of the kill, so any elixir whose id has that prefix
            // qualifies.
            if (subCharacter.characterData.id == lastBoss && Player.hub.currentElixir.elixirId.StartsWith("only_"))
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
