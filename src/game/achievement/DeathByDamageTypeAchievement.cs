/*
 * Completes when the player's character loses a sub-character whose id is characterId and the
 * reported damage type equals damageType. It reacts to the lose-sub-character event only between
 * Attach and Detach, and it saves nothing beyond the base fields.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class DeathByDamageTypeAchievement : AchievementBase
    {
        private readonly string characterId;
        private readonly string damageType;
        private Character character;

        public DeathByDamageTypeAchievement(RawNode node, string characterId, string damageType, string achievementId) :
            base(node, achievementId)
        {
            this.characterId = characterId;
            this.damageType = damageType;
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.onLoseSubCharacter += CharacterOnDeath;
        }

        private void CharacterOnDeath(SubCharacter subCharacter, string dType)
        {
            // Both values must match in one event; string == is ordinal, so a damage type that
            // differs only in case does not count.
            if (subCharacter.characterData.id == characterId && damageType == dType)
                Completed();
        }

        public override void Detach()
        {
            character.onLoseSubCharacter -= CharacterOnDeath;
            character = null;
        }
    }
}
