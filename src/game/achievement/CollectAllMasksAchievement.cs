/*
 * Tracks which mask ids the player's character has gained and completes once every usable entry in
 * the character collection is among them. The set starts with the ids saved in the node, grows as
 * sub-characters are added, and is saved again by Serialize.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.game.achievement._base;
using Assets.game.description;
using TalteRel.common;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class CollectAllMasksAchievement : AchievementBase
    {
        private Character character;
        private readonly HashSet<string> masks = new HashSet<string>();

        public CollectAllMasksAchievement(RawNode node, string achievementId)
            : base(node, achievementId)
        {
            foreach (var mask in node.GetStringArray("masks"))
            {
                masks.Add(mask);
            }
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.subCharacters.onAddItem += OnAddItem;
        }

        private void OnAddItem(SubCharacter subCharacter)
        {
            // A known id returns before the notification and the scan, so a duplicate addition can
            // never complete the achievement.
            if (masks.Contains(subCharacter.characterData.id))
                return;
            masks.Add(subCharacter.characterData.id);
            UpdateState();
            
            // Completes only when no usable collection entry is missing; with usable entries a and
            // b and a saved set holding a, adding b passes the scan. Entries that are not usable
            // are ignored, so they never need collecting.
            foreach (var valuePair in DataRepo.characterCollection)
            {
                if (valuePair.Value.usable && !masks.Contains(valuePair.Key))
                    return;
            }

            Completed();
        }

        public override void Detach()
        {
            character.subCharacters.onAddItem -= OnAddItem;
            character = null;
        }

        public override object Serialize()
        {
            var dict = Dict(base.Serialize());
            dict.Add("masks", masks.ToArray());
            return dict;
        }
    }
}
