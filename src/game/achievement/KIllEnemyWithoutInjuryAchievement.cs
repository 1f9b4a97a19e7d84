/*
 * Completes when the enemy with enemyId is killed and the player's character took no damage since
 * that enemy was added. Adding the enemy through the character manager opens an attempt and clears
 * any failure. A health drop during the attempt marks it failed and closes it, and the enemy's
 * death closes the attempt and completes unless it failed. Neither flag is saved, so each session
 * starts with no attempt and no failure.
 */
using Assets.game.achievement._base;
using Assets.game.character;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class KIllEnemyWithoutInjuryAchievement : AchievementBase
    {
        /// <summary>
        /// True between the enemy being added and either its death or the first damage taken.
        /// </summary>
        private bool getTry;
        private bool fail;
        private readonly string enemyId;
        private Character character;

        public KIllEnemyWithoutInjuryAchievement(RawNode node, string enemyId, string achievementId) : base(node,
            achievementId)
        {
            this.enemyId = enemyId;
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            Assets.game.manager.CharacterManager.onAdd += CharacterManagerOnAdd;
            Assets.game.manager.CharacterManager.onEnemyDeath += CharacterManagerOnEnemyDeath;
            character.onChangeHealth += CharacterOnChangeHealth;
        }

        public override void Detach()
        {
            Assets.game.manager.CharacterManager.onAdd -= CharacterManagerOnAdd;
            Assets.game.manager.CharacterManager.onEnemyDeath -= CharacterManagerOnEnemyDeath;
            character.onChangeHealth -= CharacterOnChangeHealth;
            character = null;
        }

        private void CharacterManagerOnEnemyDeath(SubCharacter subCharacter)
        {
            if (subCharacter.characterData.id != enemyId)
                return;
            getTry = false;
            // Completion depends on fail alone, so while fail is still false a death of the enemy
            // completes even with no add seen since Attach.
            if (!fail)
                Completed();
        }

        private void CharacterManagerOnAdd(CharacterView characterView)
        {
            if (characterView.subCharacterView.characterData.id != enemyId)
                return;
            getTry = true;
            fail = false;
        }

        private void CharacterOnChangeHealth(Character p1, int oldAmount, int newAmount, string p4, bool p5)
        {
            // Only a decrease counts as injury; healing leaves the attempt open.
            if (oldAmount > newAmount && getTry)
            {
                fail = true;
                getTry = false;
            }
        }
    }
}
