/*
 * Completes when lastBoss is killed in a run in which the player's character gained no
 * sub-character after entering the level at startProgress. Entering that level clears the fail
 * flag, any sub-character addition sets it, and the boss's death completes only while it is clear.
 * The flag is restored from the node and saved back by Serialize, and each change notifies
 * listeners.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class PassGameOnlyGirlAchievement : AchievementBase
    {
        private Character character;
        private bool fail;
        private readonly int startProgress;
        private readonly string lastBoss;

        public PassGameOnlyGirlAchievement(RawNode node, int startProgress, string lastBoss, string achievementId) :
            base(node, achievementId)
        {
            this.startProgress = startProgress;
            this.lastBoss = lastBoss;
            fail = node.GetBool("fail");
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.subCharacters.onAddItem += SubCharactersOnAddItem;
            character.onEnterLevel += CharacterOnEnterLevel;
            Assets.game.manager.CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            // No difficulty is checked, and a boss kill with no entry at startProgress since
            // Attach still completes if the saved flag is clear.
            if (!fail && subCharacter.characterData.id == lastBoss)
                Completed();
        }

        private void CharacterOnEnterLevel()
        {
            if (Player.progress != startProgress)
                return;
            fail = false;
            UpdateState();
        }

        private void SubCharactersOnAddItem(SubCharacter subCharacter)
        {
            // Every addition fails the run, whichever sub-character it is.
            fail = true;
            UpdateState();
        }

        public override void Detach()
        {
            Assets.game.manager.CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
            character.subCharacters.onAddItem -= SubCharactersOnAddItem;
            character.onEnterLevel -= CharacterOnEnterLevel;
            character = null;
        }

        public override object Serialize()
        {
            var obj = Dict(base.Serialize());
            obj.Add("fail", fail);
            return obj;
        }
    }
}
