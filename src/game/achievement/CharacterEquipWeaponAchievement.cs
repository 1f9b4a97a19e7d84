/*
 * Completes when the player's character equips a weapon while its current sub-character has
 * characterId and the weapon has weaponId. Attach subscribes to the character's equip event and
 * Detach removes it; nothing beyond the base fields is saved.
 */
using Assets.game.achievement._base;
using TalteRel.common;
using Assets.game.shooting.model;
using Assets.game.character.model;

namespace Assets.game.achievement
{
    internal class CharacterEquipWeaponAchievement : AchievementBase
    {
        private readonly string characterId;
        private readonly string weaponId;
        private Character character;

        public CharacterEquipWeaponAchievement(RawNode node, string characterId, string weaponId, string achievementId) :
            base(node, achievementId)
        {
            this.weaponId = weaponId;
            this.characterId = characterId;
        }

        public override void Check()
        {
        }

        public override void Attach()
        {
            character = Player.character;
            character.onEquipWeapon += CharacterOnEquipWeapon;
        }

        private void CharacterOnEquipWeapon(Character c, Weapon weapon)
        {
            // The sub-character is read from the attached character, not from the event's first
            // argument, and both ids must match in the same event.
            if (character.subCharacter.characterData.id == characterId && weapon.weaponData.id == weaponId)
                Completed();
        }

        public override void Detach()
        {
            character.onEquipWeapon -= CharacterOnEquipWeapon;
            character = null;
        }
    }
}
