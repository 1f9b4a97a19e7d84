using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.character.subCharacter.character;
using Assets.game.component.pointer;
using Assets.game.items.floor._base;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.description.effect;
using Assets.game.description.shooting.weapon;
using Assets.game.description.skills;
using Assets.game.items.floor;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.map.chest;
using Assets.game.shooting.model;
using Assets.game.skills;
using Assets.game.factory;
using Assets.game.util;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;
using Object = UnityEngine.Object;

namespace Game.Tests {
    public class CombatTests {
        [Fact]
        public void PlayersCriticalShotHurtsAndKnocksBackOnlyTheOtherSide() {
            if (Launch.Fresh(this)) return;
            BootArena();
            Player.CreateNewGame(0);
            var player = PlayerView();
            var zombie = SpawnUtil.Spawn("zombie", 21, new Vector2(1, 0));
            var friend = CharacterManager.Add(new Character(20, new SubCharacter(DataRepo.characterCollection["friend1_crossbow"])));
            friend.SetPosition(new Vector2(0.5f, 0));
            // A pistol that always hits critically, for 1.5 times the base damage instead of 1.
            var sharp = new WeaponDataCollection(Record(@"{'sharp': {'prefab': 'prefab/weapon/Pistol', 'hand_type': 'range1', 'shot_prefab': 'prefab/weapon/shots/PistolShot',
                'ammo': 'pistol_bullet', 'damage': {'normal': 1, 'critical_factor': 1.5, 'probability': 1, 'type': 'physical'},
                'fire_rate': 0.3, 'ammo_amount': 120, 'queue': {'amount': [1, 1], 'fire_rate': 0.1}}}"))["sharp"];
            Player.character.weapons.AddItem(new Weapon(sharp));
            bool critical = false;
            zombie.character.onChangeHealth += (c, before, after, type, isCritical) => critical = isCritical;

            player.subCharacterView.WeaponKeyDown(zombie.GetPosition());
            player.subCharacterView.WeaponUpdate();
            player.subCharacterView.WeaponKeyUp();
            var shot = Assert.Single(AmmoManager.collection, ammo => ammo.commonCharacterData.weaponData == sharp);
            Assert.Equal(119, Player.character.weapons.current.ammoAmount);
            // The shot flies through the friend on its side and hits the zombie.
            var friendHealth = friend.character.subCharacter.health;
            var health = zombie.character.subCharacter.health;
            for (int i = 0; i < 100 && !shot.dropped; i++) EngineHost.RunFrames(1);
            Assert.Equal(friendHealth.GetMaxHealth(), friendHealth.healthAmount);
            Assert.Equal(health.GetMaxHealth() - Player.character.GetBaseDamage() * 3 / 2, health.healthAmount);
            Assert.True(critical);
            // Knock-back: the impulse pushes the zombie away from the shooter and takes its control for 0.3 s.
            Assert.True(zombie.subCharacterView.rigidbody.velocity.x > 0);
            Assert.True(zombie.controller.CheckLooseControlCause("impulse"));
            EngineHost.RunFrames(Frames(0.32f));
            Assert.False(zombie.controller.CheckLooseControlCause("impulse"));
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void EnemyDiesAtZeroHealthAndDropsSoulsOrWithLuckAChestThatOpensOnceForThePlayer() {
            if (Launch.Fresh(this)) return;
            BootArena();
            Player.CreateNewGame(0);
            var player = PlayerView();
            DropManager.Init(Player.character);
            ChestObj chest = null;
            FloorObjBase item = null;
            Action<object> onChest = o => chest = (ChestObj) o, onItem = o => item = (FloorObjBase) o;
            GEvent.Attach(GEventCaterories.ADD_CHEST_MINIMAP, onChest);
            GEvent.Attach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onItem);
            int mana = Player.character.mana;

            // Luck far below zero fails the loot roll: the zombie leaves its souls.
            Player.luck = -10;
            var zombie = SpawnUtil.Spawn("zombie", 21, new Vector2(0.5f, 0));
            zombie.character.subCharacter.health.Injure(1000, "physical");
            Assert.Equal(1, Assert.IsType<SoulStoneObj>(item).amount);
            Assert.Equal(mana + 5, Player.character.mana);

            // Full luck: the death drops loot (an item or a chest, by weight) instead of souls.
            item = null;
            Player.luck = 1;
            zombie = SpawnUtil.Spawn("zombie", 21, new Vector2(0.5f, 0));
            var health = zombie.character.subCharacter.health;
            health.Injure(health.healthAmount, "physical");
            Assert.True(health.died);
            Assert.True(chest != null || (item != null && !(item is SoulStoneObj)));
            Assert.Equal(0, Player.luck);
            // The drop is a weighted roll; roll again until it gives the chest.
            for (int i = 0; chest == null && i < 100; i++) DropManager.DropNear(zombie.GetPosition());
            Assert.NotNull(chest);

            // The player steps on the chest (what the rolls left there, potions and power-ups, taken
            // and run out) and, hurt and short of ammo, opens it and takes what falls out.
            StepOn(player, Array.Find(Object.FindObjectsOfType<ChestPointer>(), p => p.pointer == chest).gameObject);
            Player.character.effects.RemoveAllTemporary();
            Player.character.subCharacter.health.Injure(1, "physical");
            Player.character.weapons.current.SetAmmo(1);
            int playerHealth = Player.character.subCharacter.health.healthAmount;
            item = null;
            ((PlayableSubCharacterView) player.subCharacterView).PickUp();
            Assert.NotNull(item);
            StepOn(player, Array.Find(Object.FindObjectsOfType<FloorObjectPointer>(), p => p.pointer == item).gameObject);
            Assert.True(item.dropped);
            Assert.True(Player.character.subCharacter.health.healthAmount > playerHealth || Player.character.weapons.current.ammoAmount > 1);
            // An opened chest drops nothing more.
            item = null;
            chest.Open();
            Assert.Null(item);
            Assert.Empty(EngineHost.exceptions);
            GEvent.Detach(GEventCaterories.ADD_CHEST_MINIMAP, onChest);
            GEvent.Detach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onItem);
            DropManager.Clear();
        }

        [Fact]
        public void BurnHurtsEachTickLessTheResistancesAndAShieldTakesAllDamageForItsTicks() {
            if (Launch.Fresh(this)) return;
            var target = Zombie();
            var health = target.subCharacter.health;
            int full = health.healthAmount;
            var caster = new CommonCharacterData(Player.character.subCharacter);
            int burn = caster.damage / 4;

            EffectUtil.ApplyTemporary(target, caster, "dot_fire", "torch", 3, 0.5f, "damage_type", "fire", "power", 0.25f);
            target.effects.Tick(0.5f);
            Assert.Equal(full - burn, health.healthAmount);

            // Resistances multiply: half against fire and half against everything leave a quarter.
            EffectUtil.ApplyConstant(target, caster, "resist", "fire_ward", 0, "resist_type", "fire", "power", 0.5f);
            EffectUtil.ApplyConstant(target, caster, "resist", "ward", 0, "resist_type", "any", "power", 0.5f);
            target.effects.Tick(0.5f);
            Assert.Equal(full - burn - burn / 4, health.healthAmount);

            // The same source burning again renews the ticks left instead of adding a second burn.
            EffectUtil.ApplyTemporary(target, caster, "dot_fire", "torch", 3, 0.5f, "damage_type", "fire", "power", 0.25f);
            Assert.Single(target.effects.FindEffectsByType("dot_fire"));
            for (int i = 0; i < 4; i++) target.effects.Tick(0.5f);
            Assert.Null(target.effects.FindEffectsByType("dot_fire"));
            int left = full - burn - 3 * (burn / 4);
            Assert.Equal(left, health.healthAmount);

            // A shield resists everything for its ticks, then only the ward's half is left.
            var shield = new EffectDataCollection(Record(@"{'shield': {'type': 'knight_shield', 'infliction_type': 'temporary',
                'ticks_count': 2, 'tick_time': 0.5, 'probability': 1, 'positive': true}}"))["shield"];
            EffectUtil.Apply(target, new CommonCharacterData(target.subCharacter), shield);
            health.Injure(8, "physical");
            Assert.Equal(left, health.healthAmount);
            target.effects.Tick(0.5f);
            target.effects.Tick(0.5f);
            health.Injure(8, "physical");
            Assert.Equal(left - 4, health.healthAmount);
        }

        // The fat mask's stoneskin lasts while its gamepad button is held and ends when it is let go.
        [Fact]
        public void AHeldSkillLastsWhileItsGamepadButtonIsHeld() {
            if (Launch.Fresh(this)) return;
            BootArena();
            Player.CreateNewGame(0);
            Player.character.subCharacters.AddItem(new SubCharacter(DataRepo.characterCollection["fat"]));
            PlayerView();
            Press(KeyCode.Alpha1);
            Player.character.mana = Player.character.GetManaLimit();
            var stoneskin = DataRepo.effectCollection["fat_stoneskin"];
            // A first press of a gamepad button turns the controls over to the gamepad.
            Press(KeyCode.JoystickButton4);
            EngineHost.SetKey(KeyCode.JoystickButton4, true);
            EngineHost.RunFrames(Frames(0.3f));
            Assert.NotNull(Player.character.effects.FindSameEffect(stoneskin.type, stoneskin.addType, stoneskin.inflictionType));
            EngineHost.SetKey(KeyCode.JoystickButton4, false);
            EngineHost.RunFrames(Frames(0.1f));
            Assert.Null(Player.character.effects.FindSameEffect(stoneskin.type, stoneskin.addType, stoneskin.inflictionType));
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void StunTakesControlUntilItRunsOut() {
            if (Launch.Fresh(this)) return;
            BootArena();
            Player.CreateNewGame(0);
            var zombie = SpawnUtil.Spawn("zombie", 21, new Vector2(1, 0));
            var stun = new EffectDataCollection(Record(@"{'stun': {'type': 'stun', 'infliction_type': 'temporary',
                'ticks_count': 2, 'tick_time': 0.25, 'probability': 1}}"))["stun"];

            EffectUtil.Apply(zombie.character, new CommonCharacterData(Player.character.subCharacter), stun);
            Assert.True(zombie.controller.CheckLooseControlCause("stun"));
            EngineHost.RunFrames(Frames(0.4f));
            Assert.True(zombie.controller.CheckLooseControlCause("stun"));
            EngineHost.RunFrames(Frames(0.2f));
            Assert.False(zombie.controller.CheckLooseControlCause("stun"));
            Assert.Null(zombie.character.effects.FindEffectsByType("stun"));
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void HitDiceEffectRaisesMaxHealthAndHealsUntilItRunsOut() {
            if (Launch.Fresh(this)) return;
            var zombie = Zombie();
            var health = zombie.subCharacter.health;
            // Max health is the dice count times the dice size: 2 dice of 10.
            Assert.Equal(20, health.GetMaxHealth());
            health.Injure(10, "physical");

            EffectUtil.ApplyTemporary(zombie, new CommonCharacterData(zombie.subCharacter), "modify_hit_dice", "rage", 1, 1f, "power", 0.5f);
            Assert.Equal(30, health.GetMaxHealth());
            Assert.Equal(20, health.healthAmount);
            zombie.effects.Tick(1f);
            Assert.Equal(20, health.GetMaxHealth());
        }

        // Every record of the data built by its factory as the game builds it, and used once: each
        // character gets its view and controller, and its AI takes steps; each skill is used by the
        // character that holds it; each effect is applied (as a hit applies it) and runs out; each
        // weapon fires; each explosion, floor item and surface is made.
        [Fact]
        public void EveryRecordIsBuiltByItsFactoryAndUsed() {
            if (Launch.Fresh(this)) return;
            BootArena();
            Player.CreateNewGame(0);
            var player = PlayerView();
            SkillStatesService.Attach();
            try {
                var caster = new CommonCharacterData(Player.character.subCharacter);
                // The player and a zombie outlive the fights around them (a boss's death takes every
                // enemy with it: a new zombie then).
                CharacterView Survivor(CharacterView view) {
                    EffectUtil.ApplyConstant(view.character, caster, "resist", "walk", 0, "resist_type", "any", "power", 1f);
                    return view;
                }
                Survivor(player);
                var zombie = Survivor(SpawnUtil.Spawn("zombie", 21, new Vector2(0.6f, 0)));
                var held = new HashSet<string>();
                foreach (var data in DataRepo.characterCollection) {
                    var c = data.Value;
                    var view = CharacterManager.Add(new Character(c.usable || c.follower ? 20 : 21, new SubCharacter(c)));
                    view.SetPosition(new Vector2(0.4f, 0.2f));
                    Assert.Equal(c.controller.GetString("type", "") == "", view.controller is Assets.game.character.controller.ai.AIEmpty);
                    EngineHost.RunFrames(Frames(0.5f));
                    // Its skills, as its keys or its AI use them; a second weapon, as if picked up.
                    var character = view.character;
                    character.useMana = c.usable;
                    character.mana = character.GetManaLimit();
                    character.weapons.AddItem(new Weapon(DataRepo.weaponCollection["pistol"]));
                    var skills = character.subCharacter.skills.collection;
                    var refused = skills.FindAll(skill => !skill.CanUse());
                    foreach (var skill in refused) Assert.False(skill.Use());
                    foreach (var skill in skills) {
                        if (!refused.Contains(skill)) Used(skill);
                    }
                    // What the others did (a bomb laid, spiders summoned) lets the refused ones go.
                    foreach (var skill in refused) Used(skill);
                    foreach (var skill in skills) held.Add(skill.skillData.id);
                    EngineHost.RunFrames(Frames(0.5f));
                    foreach (var other in CharacterManager.collection.FindAll(v => v != player && v != zombie)) other.character.subCharacter.health.Kill();
                    EngineHost.RunFrames(Frames(0.2f));
                }
                Assert.All(DataRepo.skillCollection, s => Assert.Contains(s.Key, held));

                // Each effect on a character that has it from a skill or as its own (one whose AI
                // does not use that skill again, where there is one), else on the player or, when it
                // harms, on the zombie.
                var holders = new Dictionary<string, CharacterData>();
                foreach (var c in DataRepo.characterCollection.OrderBy(c => c.Value.controller.GetString("type", "") == "")) {
                    foreach (var e in c.Value.skills.SelectMany(skill => skill.effectDatas).Concat(c.Value.passiveEffects)) holders[e.id] = c.Value;
                }
                foreach (var data in DataRepo.effectCollection) {
                    var e = data.Value;
                    if (zombie.character.subCharacter.health.died) zombie = Survivor(SpawnUtil.Spawn("zombie", 21, new Vector2(0.6f, 0)));
                    var target = holders.TryGetValue(e.id, out var holder) ? CharacterManager.Add(new Character(holder.usable || holder.follower ? 20 : 21, new SubCharacter(holder))).character
                        : e.positive ? Player.character : zombie.character;
                    EffectUtil.Apply(target, caster, e, 1, "_distanceFromStartPoint", 1f, "direction", Vector2.right);
                    if (e.inflictionType == "constant") {
                        Assert.True(target.effects.FindSameEffect(e.type, e.addType, e.inflictionType) != null, data.Key);
                        EngineHost.RunFrames(Frames(e.tickTime + 0.1f));
                        EffectUtil.Remove(target, e);
                    }
                    EngineHost.RunFrames(Frames(e.ticksCount * e.tickTime + 0.1f));
                    Assert.True(target.effects.FindSameEffect(e.type, e.addType, e.inflictionType) == null, data.Key);
                    if (holder != null) target.subCharacter.health.Kill();
                }

                foreach (var data in DataRepo.weaponCollection) {
                    var weapon = new Weapon(data.Value);
                    int shots = 0;
                    weapon.onShot += (w, ammo) => shots++;
                    Player.character.weapons.AddItem(weapon);
                    Player.character.weapons.Equip(weapon);
                    player.subCharacterView.WeaponKeyDown(zombie.GetPosition());
                    for (int i = 0; i < Frames(data.Value.fireRate + 0.1f); i++) {
                        player.subCharacterView.WeaponUpdate();
                        EngineHost.RunFrames(1);
                    }
                    player.subCharacterView.WeaponKeyUp();
                    Assert.True(shots > 0, data.Key);
                    EngineHost.RunFrames(Frames(1f));
                    Player.character.weapons.DestroyItem(weapon);
                }

                foreach (var data in DataRepo.explosionCollection) ExplosionFactory.Build(new Vector2(0.5f, 0.5f), data.Value, caster, 10).Explode();
                foreach (var data in DataRepo.surfaceCollection) DroppableObjectManager.Add(DynamicSurfaceFactory.Build(new Vector2(0.5f, 0.5f), data.Value, caster));
                foreach (var data in DataRepo.itemCollection) {
                    // Soul stones are the drop's own objects, not the factory's.
                    if (data.Value.itemType == "soul_stone") continue;
                    var item = FloorObjFactory.Build(data.Value, Vector2.zero, Vector2.zero);
                    item.Initialize();
                    item.Pickup(Player.character);
                    item.Drop();
                }
                EngineHost.RunFrames(Frames(1f));
                Assert.Empty(EngineHost.exceptions);
            } finally {
                // As the level ends.
                SkillStatesService.Detach();
                AmmoManager.Clear();
                DroppableObjectManager.Clear();
            }
        }

        // What a weapon skill and the shield skill do, beyond being used: the shot of the skill's
        // own weapon, and the shield on the ally bullets' layer for its duration.
        [Fact]
        public void WeaponSkillFiresItsOwnWeaponAndShieldSkillPutsAShieldForItsDuration() {
            if (Launch.Fresh(this)) return;
            BootArena();
            Player.CreateNewGame(0);
            var player = PlayerView();
            var girl = Player.character.subCharacter;

            var weaponSkill = SkillFactory.Build(girl, Skill("swat_weapon", "{'weapon': 'pistol', 'cooldown': 1}"));
            Assert.IsType<Assets.game.skills.weapon.WeaponSkill>(weaponSkill);
            AmmoManager.Clear();
            Assert.True(weaponSkill.Use());
            EngineHost.RunFrames(1);
            Assert.NotEmpty(AmmoManager.collection);

            var shieldSkill = SkillFactory.Build(girl, Skill("swat_shield", "{'duration': 1, 'cooldown': 3}"));
            Assert.IsType<Assets.game.skills.swat.SwatShieldSkill>(shieldSkill);
            Assert.True(shieldSkill.Use());
            Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.gameObject.name == "S" && r.gameObject.layer == Layers.ALLY_BULLET_COLLIDER);
            EngineHost.RunFrames(Frames(1.5f));
            Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.gameObject.name == "S" && r.gameObject.layer == Layers.ALLY_BULLET_COLLIDER);

            // The whirlwind's blade circles a tile around a point a tile above its wielder and hurts
            // by the wielder's base damage.
            var tile = SpriteUtil.GetTileSize();
            var zombie = SpawnUtil.Spawn("zombie", 21, player.GetPosition() + new Vector2(tile, tile));
            Player.character.SetBaseDamage(zombie.character.GetBaseDamage() + 5);
            int lost = 0;
            zombie.character.onChangeHealth += (c, before, after, type, isCritical) => lost = lost == 0 ? before - after : lost;
            Player.character.mana = Player.character.GetManaLimit();
            Assert.True(SkillFactory.Build(girl, DataRepo.skillCollection["berserk_whirlwind"]).Use());
            EngineHost.RunFrames(Frames(0.3f));
            Assert.Equal((int) (DataRepo.weaponCollection["zombie_hands"].damage * Player.character.GetBaseDamage()), lost);
            Assert.Empty(EngineHost.exceptions);
            AmmoManager.Clear();
        }

        private static SkillData Skill(string id, string json) {
            var data = new SkillData(Record(json));
            data.id = id;
            return data;
        }

        // A skill is refused without the mana it costs; in use it costs its mana, puts its effects on
        // the user (or those near it) and cools down.
        private static void Used(SkillBase skill) {
            var character = skill.character.parent;
            int mana = character.mana;
            Assert.True(skill.CanUse(), skill.skillData.id);
            if (skill.skillData.cost > 0 && character.useMana) {
                character.mana = skill.skillData.cost - 1;
                Assert.False(skill.Use());
                character.mana = mana;
            }
            Assert.True(skill.Use(), skill.skillData.id);
            Assert.Equal(character.useMana ? mana - skill.skillData.cost : mana, character.mana);
            foreach (var effect in skill.skillData.effectDatas) Assert.True(CharacterManager.collection.Exists(v => v.character.effects.FindEffectsByType(effect.type) != null), effect.id);
            Assert.True(skill.cooldown > 0);
            Assert.False(skill.Use());
        }
    }
}
