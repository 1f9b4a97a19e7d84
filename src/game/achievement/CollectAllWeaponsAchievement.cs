/*
 * Tracks which weapon ids the player's character has gained and completes once every usable entry
 * in the weapon collection is among them. The set starts from the ids saved in the node, grows as
 * weapons are added to the character, and is saved again by Serialize.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.game.achievement._base;
using Assets.game.description;
using TalteRel.common;
using Assets.game.shooting.model;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class CollectAllWeaponsAchievement : AchievementBase
    {
        private Character character;
        private readonly HashSet<string> weapons = new HashSet<string>();

        public CollectAllWeaponsAchievement(RawNode node, string achievementId)
            : base(node, achievementId)
        {
            foreach (var weapon in node.GetStringArray("weapons"))
            {
                weapons.Add(weapon);
            }
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.weapons.onAddItem += WeaponsOnAddItem;
        }

        private void WeaponsOnAddItem(Weapon weapon)
        {
            // A known id returns before the notification and the scan, so picking up a weapon
            // already seen cannot complete the achievement.
            if (weapons.Contains(weapon.weaponData.id))
                return;
            weapons.Add(weapon.weaponData.id);
            UpdateState();
            // Any usable weapon not yet seen stops the scan; with usable weapons p and q and a
            // saved set holding q, gaining p completes. Weapons that are not usable never need
            // collecting.
            foreach (var valuePair in DataRepo.weaponCollection)
            {
                if (valuePair.Value.usable && !weapons.Contains(valuePair.Key))
                    return;
            }

            Completed();
        }

        public override void Detach()
        {
            character.weapons.onAddItem -= WeaponsOnAddItem;
            character = null;
        }

        public override object Serialize()
        {
            var dict = Dict(base.Serialize());
            dict.Add("weapons", weapons.ToArray());
            return dict;
        }
    }
}
