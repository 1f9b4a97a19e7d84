/*
 * Counts sub-characters the player's character loses and completes once maskCount is reached,
 * while the character's death resets the count to zero. Both changes notify listeners, and the
 * count is restored from the node and saved back by Serialize.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class LoseMaskButNotDiedAchievement : AchievementBase
    {
        private readonly int maskCount;
        private int counter;
        private Character character;

        public LoseMaskButNotDiedAchievement(RawNode node, int maskCount, string achievementId) : base(node,
            achievementId)
        {
            this.maskCount = maskCount;
            counter = node.GetInt("counter");
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.onLoseSubCharacter += CharacterOnLose;
            character.onDeath += CharacterOnDeath;
        }

        private void CharacterOnDeath(SubCharacter arg1, string arg2)
        {
            // Losses before a death never carry past it, so maskCount losses are needed after the
            // latest death.
            counter = 0;
            UpdateState();
        }

        private void CharacterOnLose(SubCharacter subCharacter, string s)
        {
            counter++;
            UpdateState();
            if (counter >= maskCount)
                Completed();
        }

        public override void Detach()
        {
            character.onDeath -= CharacterOnDeath;
            character.onLoseSubCharacter -= CharacterOnLose;
            character = null;
        }

        public override object Serialize()
        {
            var dict = Dict(base.Serialize());
            dict.Add("counter", counter);
            return dict;
        }
    }
}
