/*
 * Checks gameplay rules on a freshly started run: difficulty settings of a new game, a save and
 * load round trip, when floor items are picked up, and hub trades. Each test reruns itself in a
 * new launch through Launch.Fresh, boots the game through TestGame and calls Player.CreateNewGame.
 * Each then reads state through the static Player, SaveManager and DataRepo.
 */
using Assets.game;
using Assets.game.description;
using Assets.game.factory;
using Assets.game.items.floor;
using Assets.game.manager;
using Assets.game.hub.model;
using Assets.game.shooting.model;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class GameplayTests {
        [Fact]
        public void NewGameGivesTheDifficultysGirlManaEffectHubAndSaves() {
            if (Launch.Fresh(this)) return;
            TestGame.Boot();
            // Difficulty 2 gives girl2 and one save; difficulty 1 in the next test gives girl1 and
            // three.
            Player.CreateNewGame(2);

            Assert.Equal(2, Player.gameDifficulty);
            Assert.Equal("girl2", Player.character.subCharacter.characterData.id);
            Assert.True(Player.character.main);
            Assert.Single(Player.character.effects.FindEffectsByType("mana_boss_service"));
            Assert.NotNull(Player.hub);
            Assert.Equal(1, SaveManager.maxSavesCount);
            Assert.Equal(0, SaveManager.usedSavesCount);
        }

        [Fact]
        public void SaveThenLoadRestoresTheRunAndAFreeSaveUsesNoSave() {
            if (Launch.Fresh(this)) return;
            TestGame.Boot();
            Player.CreateNewGame(1);
            Player.progress = 2;
            Player.character.mana = 30;
            // Health, ammo, mana and a perk are changed from their defaults so that Load has
            // something visible to restore.
            Player.character.subCharacter.health.Injure(3, "physical");
            Player.character.weapons.current.SetAmmo(50);
            Player.character.AddAndApplyPerk(DataRepo.perkDataCollection["perk_regeneration"]);
            int health = Player.character.subCharacter.health.healthAmount;

            // Save(false) uses a save and Save(true) does not, so the count stays at 1.
            Player.Save(false);
            Assert.Equal(1, SaveManager.usedSavesCount);
            Player.Save(true);
            Assert.Equal(1, SaveManager.usedSavesCount);

            // Mana is cleared after saving so that Load must bring back 30.
            Player.character.mana = 0;
            Assert.True(Player.Load());

            Assert.Equal(1, Player.gameDifficulty);
            Assert.Equal(3, SaveManager.maxSavesCount);
            Assert.Equal(1, SaveManager.usedSavesCount);
            Assert.Equal(2, Player.progress);
            Assert.Equal("girl1", Player.character.subCharacter.characterData.id);
            Assert.Equal(health, Player.character.subCharacter.health.healthAmount);
            Assert.Equal("pistol", Player.character.weapons.current.weaponData.id);
            Assert.Equal(50, Player.character.weapons.current.ammoAmount);
            Assert.Equal(30, Player.character.mana);
            // The perk is kept and applies its effect again.
            Assert.Contains("perk_regeneration", Player.character.perks);
            Assert.Single(Player.character.effects.FindEffectsByType("perk_regeneration"));
            Assert.Single(Player.character.effects.FindEffectsByType("mana_boss_service"));
        }

        [Fact]
        public void FloorItemsArePickedUpOnlyWhenUseful() {
            if (Launch.Fresh(this)) return;
            TestGame.Boot();
            Player.CreateNewGame(0);
            var character = Player.character;
            var health = character.subCharacter.health;
            var at = Vector2.zero;

            var potion = FloorObjFactory.Build(DataRepo.itemCollection["health_potion1"], at, at);
            // At full health the potion is refused; after an injury of 2 it is taken and heals
            // back to the maximum.
            Assert.False(potion.Pickup(character));
            health.Injure(2, "physical");
            Assert.True(potion.Pickup(character));
            Assert.Equal(health.GetMaxHealth(), health.healthAmount);

            var weapon = character.weapons.current;
            var box = FloorObjFactory.Build(DataRepo.itemCollection["bullet_box1"], at, at);
            // A box is refused while the weapon's ammo is not emptied; with ammo 0 one box gives
            // 36.
            Assert.False(box.Pickup(character));
            weapon.SetAmmo(0);
            Assert.True(box.Pickup(character));
            Assert.Equal(36, weapon.ammoAmount);
            // The supply perk of power 1 doubles what a box gives: 0.3 of 120 twice.
            var caster = new Assets.game.character.subCharacter.CommonCharacterData(character.subCharacter);
            // The caster is built from the player's own sub-character, applying perk_supply with
            // power 1.
            Assets.game.effect.EffectUtil.ApplyConstant(character, caster, "perk_supply", "", 0f, "power", 1f);
            weapon.SetAmmo(0);
            Assert.True(box.Pickup(character));
            Assert.Equal(72, weapon.ammoAmount);

            var pistol = FloorObjFactory.Build(DataRepo.itemCollection["pistol"], at, at);
            // CanDrop answers false for the pistol item and this character.
            Assert.False(pistol.CanDrop(character));

            var stones = new SoulStoneObj(DataRepo.itemCollection["soul_stone"], at, at, 4);
            int souls = Player.hub.soulStones;
            // A soul stone object built with amount 4 adds exactly 4 to the hub's count.
            Assert.True(stones.Pickup(character));
            Assert.Equal(souls + 4, Player.hub.soulStones);
        }

        [Fact]
        public void HubBuysForSoulStonesGamblesAndTakesBackTheWeapon() {
            if (Launch.Fresh(this)) return;
            TestGame.Boot();
            Player.CreateNewGame(0);
            var hub = Player.hub;
            hub.ModifySoulsCount(30);

            // A gamble staking 1000 with only 30 held answers null and spends nothing, which also
            // shows a new hub holds no stones before the 30 are added.
            Assert.Null(hub.PlayGamble(1000));
            Assert.Equal(30, hub.soulStones);

            hub.GenerateWeapons();
            Assert.Contains(DataRepo.weaponCollection["pistol"], hub.weapons);
            // Buying the pistol for 10 leaves 20 and opens it; an opened weapon is no longer
            // offered, so the next generated list is empty.
            hub.BuyItem("weapon", "pistol", 10);
            Assert.Equal(20, hub.soulStones);
            Assert.Contains("pistol", hub.openWeapons);
            hub.GenerateWeapons();
            Assert.Empty(hub.weapons);

            var character = Player.character;
            // Extra capacity lets zombie_hands be added beside the pistol; selling the equipped
            // first weapon returns 5 stones (20 to 25) and leaves zombie_hands current.
            character.weapons.additionCapacity++;
            character.weapons.AddItem(new Weapon(DataRepo.weaponCollection["zombie_hands"]));
            character.weapons.Equip(character.weapons.collection[0]);
            hub.SellCurrentWeapon();
            Assert.Equal(1, character.weapons.count);
            Assert.Equal("zombie_hands", character.weapons.current.weaponData.id);
            Assert.Equal(25, hub.soulStones);

            // The hub's state goes to the cloud and comes back with the next run's hub.
            hub.Serialize();
            // A hub built after Serialize reads back the 25 stones and the opened pistol.
            var restored = new Hub(character, false);
            Assert.Equal(25, restored.soulStones);
            Assert.Equal(new[] { "pistol" }, restored.openWeapons);
        }
    }
}
