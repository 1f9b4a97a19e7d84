using System;
using System.Collections.Generic;
using System.IO;
using Assets.game;
using Assets.game.character.model;
using Assets.game.description;
using Assets.game.description.chest;
using Assets.game.description.drop;
using Assets.game.description.effect;
using Assets.game.description.pedestal;
using Assets.game.description.progress;
using Assets.game.description.character;
using Assets.game.description.elixir;
using Assets.game.description.gamble;
using Assets.game.description.generation;
using Assets.game.description.generation.map;
using Assets.game.description.items;
using Assets.game.description.map.tileSet;
using Assets.game.description.map;
using Assets.game.description.music;
using Assets.game.description.shooting.ammo;
using Assets.game.description.shooting.explosion;
using Assets.game.description.shooting.weapon;
using Assets.game.description.skills;
using Assets.game.description.speech;
using Assets.game.description.spawn;
using Assets.game.description.surface;
using Assets.game.description.wheel;
using Assets.game.description.perks;
using Assets.game.component.animation;
using Assets.game.character;
using Assets.game.character.controller.player;
using Assets.game.component.pointer;
using Assets.game.items.floor;
using Assets.game.items.floor._base;
using Assets.game.manager;
using Assets.game.util;
using Pathfinding;
using Path = System.IO.Path;
using Object = UnityEngine.Object;
using Assets.preloader.future;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class GameplayTests {
        private static string RepoRoot() {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "_data"))) {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        /// <summary>
        /// Fresh engine, empty player prefs, and the game's data loaded as the start-up does.
        /// </summary>
        private static void Boot() {
            // What leaving the gameplay section clears, then a fresh engine.
            CharacterManager.Clear();
            EngineHost.Reset();
            var root = RepoRoot();
            EngineHost.SetDataPath(Path.Combine(root, "Assets"));
            EngineHost.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "gameplay-tests-" + Guid.NewGuid().ToString("N")));
            PlayerPrefs.DeleteAll();

            var load = new LoadRepoPromise();
            load.Run();
            GameGlobal.data = load.data;
            DataRepo.spawnPointCollection = new SpawnPointDataCollection(GameGlobal.data["spawnpoints"]);
            DataRepo.characterCollection = new CharacterDataCollection(GameGlobal.data["characters"]);
            DataRepo.fullMapCollection = new RoomDataCollection(GameGlobal.data["maps"]);
            DataRepo.roomCollection = new RoomDataCollection(GameGlobal.data["rooms"]);
            DataRepo.tileSetCollection = new TileSetDataCollection(GameGlobal.data["tile_sets"]);
            DataRepo.weaponCollection = new WeaponDataCollection(GameGlobal.data["weapons"]);
            DataRepo.ammoCollection = new AmmoDataCollection(GameGlobal.data["ammo"]);
            DataRepo.explosionCollection = new ExplosionDataCollection(GameGlobal.data["explosion"]);
            DataRepo.generationCollection = new GenerationDataCollection(GameGlobal.data["generation"]);
            DataRepo.effectCollection = new EffectDataCollection(GameGlobal.data["effects"]);
            DataRepo.skillCollection = new SkillDataCollection(GameGlobal.data["skills"]);
            DataRepo.surfaceCollection = new SurfaceDataCollection(GameGlobal.data["surfaces"]);
            DataRepo.itemCollection = new ItemDataCollection(GameGlobal.data["items"]);
            DataRepo.dropCollection = new DropCategoryDataCollection(GameGlobal.data["drop"]);
            DataRepo.progress = new ProgressDataCollection(GameGlobal.data["progress"]);
            DataRepo.chestCollection = new ChestDataCollection(GameGlobal.data["chest"]);
            DataRepo.pedestalCollection = new PedestalDataCollection(GameGlobal.data["pedestal"]);
            DataRepo.perkDataCollection = new PerkDataCollection(GameGlobal.data["perks"]);
            DataRepo.musicLevelCollection = new MusicLevelDataCollection(GameGlobal.data["music"]);
            DataRepo.speechDataCollection = new SpeechDataCollection(GameGlobal.data["speech"]);
            DataRepo.elixirDataCollection = new ElixirDataCollection(GameGlobal.data["elixir"]);
            DataRepo.gambleDataCollection = new GambleDataCollection(GameGlobal.data["gamble"]);
            DataRepo.wheelDataCollection = new WheelDataCollection(GameGlobal.data["wheel"]);
        }

        private static int Frames(float seconds) {
            return (int) Math.Ceiling(seconds / EngineHost.frameStep);
        }

        // Prefabs are blank on the stand-in; a test says what each holds, as the game's prefabs
        // have it (the parts the views look up).
        private static GameObject Child(GameObject root, string path) {
            var t = root.transform;
            foreach (var name in path.Split('/')) {
                var c = t.Find(name);
                if (c == null) {
                    var go = new GameObject(name);
                    go.transform.SetParent(t, false);
                    c = go.transform;
                }
                t = c;
            }
            return t.gameObject;
        }

        private static void CharacterPrefab(string path) {
            EngineHost.RegisterPrefab(path, p => {
                p.AddComponent<CapsuleCollider2D>();
                p.AddComponent<Rigidbody2D>();
                p.AddComponent<Seeker>();
                var body = Child(p, "View/Body");
                body.AddComponent<SpriteRenderer>();
                body.AddComponent<Animator>();
                body.AddComponent<CustomAnimator>().transitions = new List<Transition>();
                Child(p, "View/Weapon");
                Child(p, "View/Hand0").AddComponent<SpriteRenderer>();
                Child(p, "View/Hand1").AddComponent<SpriteRenderer>();
            });
        }

        private static void WeaponPrefab(string path) {
            EngineHost.RegisterPrefab(path, p => {
                Child(p, "Image").AddComponent<SpriteRenderer>();
                Child(p, "Image/Hand0");
                Child(p, "Image/Hand1");
                Child(p, "Image/Fire");
                Child(p, "Image/Shot");
            });
        }

        /// <summary>
        /// Boot and the prefabs of the data's characters and weapons.
        /// </summary>
        private static void BootWorld() {
            Boot();
            foreach (var c in DataRepo.characterCollection) CharacterPrefab(c.Value.prefab);
            foreach (var w in DataRepo.weaponCollection) WeaponPrefab(w.Value.prefab);
        }

        /// <summary>
        /// The A* object a level makes, its grid scanned over an open floor around the origin.
        /// </summary>
        private static void OpenFloorGrid() {
            var astar = new GameObject("AStar").AddComponent<AstarPath>();
            var graph = (GridGraph) astar.graphs[0];
            graph.SetDimensions(80, 80, 0.08f);
            graph.center = Vector3.zero;
            AstarPath.active.Scan();
        }

        private static GenerationMapData FirstLevel(out LevelProgressData level) {
            level = DataRepo.progress["0"].levels["0"];
            return DataRepo.generationCollection[level.generator].maps[level.map];
        }

        /// <summary>
        /// The level's camera from its prefab (a main camera keeping tiles pixel-perfect).
        /// </summary>
        private static Assets.game.component.text.CameraController LevelCamera() {
            var prefab = FirstLevel(out _).camera;
            EngineHost.RegisterPrefab(prefab, camera => {
                camera.tag = "MainCamera";
                camera.AddComponent<Camera>();
                camera.AddComponent<Assets.game.component.camera.PixelPerfectCamera>().pixelsPerUnit = 200;
            });
            return new Assets.game.component.text.CameraController(prefab);
        }

        private static CharacterView PlayerView() {
            // The gamepad bindings load once per run, as at start-up (a second Load throws).
            try {
                Assets.game.manager.inputManager.InputManager.Load();
            } catch (ArgumentException) {
            }
            // As the gameplay section starts a level: shared sounds, the player's view and control.
            Assets.game.audio.GlobalAudioPlayer.Create();
            var view = CharacterManager.Add(Player.character);
            view.controller = new PlayerController(view);
            LevelCamera().SetCharacter(view);
            return view;
        }

        [Theory]
        [InlineData(0, "girl", 6)]
        [InlineData(1, "girl1", 3)]
        [InlineData(2, "girl2", 1)]
        public void NewGameGivesTheDifficultysGirlManaEffectHubAndSaves(int difficulty, string girl, int saves) {
            Boot();
            Player.CreateNewGame(difficulty);

            Assert.Equal(difficulty, Player.gameDifficulty);
            Assert.Equal(girl, Player.character.subCharacter.characterData.id);
            Assert.True(Player.character.main);
            Assert.Single(Player.character.effects.FindEffectsByType("mana_boss_service"));
            Assert.NotNull(Player.hub);
            Assert.Equal(saves, SaveManager.maxSavesCount);
            Assert.Equal(0, SaveManager.usedSavesCount);
        }

        [Fact]
        public void SaveThenLoadRestoresTheRunAndAFreeSaveUsesNoSave() {
            Boot();
            Player.CreateNewGame(1);
            Player.progress = 2;
            Player.character.mana = 30;
            Player.character.subCharacter.health.Injure(3, "physical");
            Player.character.weapons.current.SetAmmo(50);
            Player.character.AddAndApplyPerk(DataRepo.perkDataCollection["perk_regeneration"]);
            int health = Player.character.subCharacter.health.healthAmount;

            Player.Save(false);
            Assert.Equal(1, SaveManager.usedSavesCount);
            Player.Save(true);
            Assert.Equal(1, SaveManager.usedSavesCount);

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
            Assert.Contains("perk_regeneration", Player.character.perks);
            Assert.Single(Player.character.effects.FindEffectsByType("mana_boss_service"));
        }

        [Fact]
        public void WeaponDamageHitsTheOtherSideAndKillsAtZeroHealth() {
            Boot();
            Player.CreateNewGame(0);
            var weapon = Player.character.weapons.current;
            int damage = weapon.GetDamage();
            Assert.False(weapon.wasCritical);
            Assert.Equal(Player.character.GetBaseDamage() * 2, damage);

            var zombie = new Character(21, new SubCharacter(DataRepo.characterCollection["zombie"]), 0);
            var health = zombie.subCharacter.health;
            string deathType = null;
            zombie.onDeath += (s, type) => deathType = type;
            int max = health.GetMaxHealth();
            health.Injure(damage, weapon.weaponData.damageType, weapon.wasCritical);
            Assert.Equal(max - damage, health.healthAmount);
            Assert.False(health.died);

            health.Injure(max, "physical");
            Assert.True(health.died);
            Assert.Equal("physical", deathType);
        }

        [Fact]
        public void TemporaryResistStopsDamageUntilItExpires() {
            Boot();
            Player.CreateNewGame(0);
            var character = Player.character;
            var health = character.subCharacter.health;
            var caster = new Assets.game.character.subCharacter.CommonCharacterData(character.subCharacter);
            Assets.game.effect.EffectUtil.Apply(character, caster, DataRepo.effectCollection["resist_any_girl"]);
            Assert.Single(character.effects.FindEffectsByType("resist"));

            int before = health.healthAmount;
            health.Injure(3, "physical");
            Assert.Equal(before, health.healthAmount);

            character.effects.Tick(0.6f);
            Assert.Null(character.effects.FindEffectsByType("resist"));
            health.Injure(3, "physical");
            Assert.Equal(before - 3, health.healthAmount);
        }

        [Fact]
        public void FloorItemsArePickedUpOnlyWhenUseful() {
            Boot();
            Player.CreateNewGame(0);
            var character = Player.character;
            var health = character.subCharacter.health;
            var at = Vector2.zero;

            var potion = Assets.game.factory.FloorObjFactory.Build(DataRepo.itemCollection["health_potion1"], at, at);
            Assert.False(potion.Pickup(character));
            health.Injure(2, "physical");
            Assert.True(potion.Pickup(character));
            Assert.Equal(health.GetMaxHealth(), health.healthAmount);

            var weapon = character.weapons.current;
            var box = Assets.game.factory.FloorObjFactory.Build(DataRepo.itemCollection["bullet_box1"], at, at);
            Assert.False(box.Pickup(character));
            weapon.SetAmmo(0);
            Assert.True(box.Pickup(character));
            Assert.Equal(36, weapon.ammoAmount);
            // The supply perk of power 1 doubles what a box gives: 0.3 of 120 twice.
            var caster = new Assets.game.character.subCharacter.CommonCharacterData(character.subCharacter);
            Assets.game.effect.EffectUtil.ApplyConstant(character, caster, "perk_supply", "", 0f, "power", 1f);
            weapon.SetAmmo(0);
            Assert.True(box.Pickup(character));
            Assert.Equal(72, weapon.ammoAmount);

            var pistol = Assets.game.factory.FloorObjFactory.Build(DataRepo.itemCollection["pistol"], at, at);
            Assert.False(pistol.CanDrop(character));

            var stones = new Assets.game.items.floor.SoulStoneObj(DataRepo.itemCollection["soul_stone"], at, at, 4);
            int souls = Player.hub.soulStones;
            Assert.True(stones.Pickup(character));
            Assert.Equal(souls + 4, Player.hub.soulStones);
        }

        [Fact]
        public void DashSkillPutsItsEffectOnTheUserAndCoolsDown() {
            BootWorld();
            Player.CreateNewGame(0);
            PlayerView();
            var skill = Player.character.subCharacter.skills.Get(0);
            Assert.IsType<Assets.game.skills.fast.FastDashSkill>(skill);

            Assert.True(skill.CanUse());
            Assert.True(skill.Use());
            Assert.Single(Player.character.effects.FindEffectsByType("fast_dash"));
            Assert.False(skill.Use());

            EngineHost.RunFrames(Frames(0.5f));
            Assert.Null(Player.character.effects.FindEffectsByType("fast_dash"));
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void PerkAppliesItsEffect() {
            Boot();
            Player.CreateNewGame(0);
            Player.character.AddAndApplyPerk(DataRepo.perkDataCollection["perk_regeneration"]);
            Assert.Single(Player.character.effects.FindEffectsByType("perk_regeneration"));
        }

        [Fact]
        public void HubBuysForSoulStonesGamblesAndTakesBackTheWeapon() {
            Boot();
            Player.CreateNewGame(0);
            var hub = Player.hub;
            hub.ModifySoulsCount(30);

            Assert.Null(hub.PlayGamble(1000));
            Assert.Equal(30, hub.soulStones);

            hub.GenerateWeapons();
            Assert.Contains(DataRepo.weaponCollection["pistol"], hub.weapons);
            hub.BuyItem("weapon", "pistol", 10);
            Assert.Equal(20, hub.soulStones);
            Assert.Contains("pistol", hub.openWeapons);
            hub.GenerateWeapons();
            Assert.Empty(hub.weapons);

            var character = Player.character;
            character.weapons.additionCapacity++;
            character.weapons.AddItem(new Assets.game.shooting.model.Weapon(DataRepo.weaponCollection["zombie_hands"]));
            character.weapons.Equip(character.weapons.collection[0]);
            hub.SellCurrentWeapon();
            Assert.Equal(1, character.weapons.count);
            Assert.Equal("zombie_hands", character.weapons.current.weaponData.id);
            Assert.Equal(25, hub.soulStones);
        }

        [Fact]
        public void EnemyDeathGivesManaAndSoulsThatThePlayerPicksUp() {
            BootWorld();
            foreach (var item in DataRepo.itemCollection) {
                EngineHost.RegisterPrefab(item.Value.floorPrefab, p => p.AddComponent<CircleCollider2D>().isTrigger = true);
            }
            OpenFloorGrid();
            Player.CreateNewGame(0);
            var view = PlayerView();
            DropManager.Init(Player.character);
            FloorObjBase drop = null;
            Action<object> onDrop = o => drop = (FloorObjBase) o;
            GEvent.Attach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onDrop);

            // Luck far below zero fails the item roll, so the zombie leaves its souls.
            Player.luck = -10;
            var zombie = SpawnUtil.Spawn("zombie", 21, new Vector2(1, 0));
            int mana = Player.character.mana;
            zombie.character.subCharacter.health.Injure(1000, "physical");
            Assert.Equal(mana + 5, Player.character.mana);
            var stone = Assert.IsType<SoulStoneObj>(drop);
            Assert.Equal(1, stone.amount);

            EngineHost.RunFrames(Frames(1f));
            var stoneCollider = Object.FindObjectOfType<FloorObjectPointer>().GetComponent<Collider2D>();
            var dropCollider = view.subCharacterView.mainObj.transform.Find("DropCollider").gameObject;
            int souls = Player.hub.soulStones;
            // What the physics reports when the player's pick-up trigger touches the stone.
            dropCollider.GetComponent<TalteRel.unityEngine.transit.CollisionTransit>().onTriggerEnter2D(dropCollider, stoneCollider);
            Assert.Equal(souls + 1, Player.hub.soulStones);
            Assert.True(stone.dropped);
            Assert.Empty(EngineHost.exceptions);
            GEvent.Detach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onDrop);
            DropManager.Clear();
        }

        [Fact]
        public void EnemyAIFindsThePlayerWalksToItAndHits() {
            BootWorld();
            OpenFloorGrid();
            Player.CreateNewGame(0);
            var view = PlayerView();
            var zombie = SpawnUtil.Spawn("zombie", 21, new Vector2(1.5f, 0));
            Assert.NotNull(zombie.controller);

            int health = Player.character.subCharacter.health.healthAmount;
            EngineHost.RunFrames(Frames(2f));
            Assert.Empty(EngineHost.exceptions);
            // distance_from_player of the zombie's AI data is 0 to 0.3.
            Assert.True(Vector2.Distance(zombie.GetPosition(), view.GetPosition()) < 0.4f);

            EngineHost.RunFrames(Frames(4f));
            Assert.True(Player.character.subCharacter.health.healthAmount < health);
        }

        [Fact]
        public void PlayersPistolFiresABulletThatHurtsAnEnemy() {
            BootWorld();
            foreach (var ammo in DataRepo.ammoCollection) {
                EngineHost.RegisterPrefab(ammo.Value.prefab, p => {
                    p.AddComponent<SpriteRenderer>();
                    p.AddComponent<CircleCollider2D>().isTrigger = true;
                });
            }
            OpenFloorGrid();
            Player.CreateNewGame(0);
            var view = PlayerView();
            var zombie = SpawnUtil.Spawn("zombie", 21, new Vector2(1.5f, 0));
            var health = zombie.character.subCharacter.health;
            int max = health.GetMaxHealth();

            AmmoManager.Clear();
            view.subCharacterView.WeaponKeyDown(zombie.GetPosition());
            EngineHost.RunFrames(1);
            view.subCharacterView.WeaponKeyUp();
            var bullet = Object.FindObjectOfType<AmmoPointer>();
            Assert.NotNull(bullet);
            Assert.Equal(Layers.ALLY_BULLET, bullet.gameObject.layer);

            // What the physics reports when the bullet enters the zombie's trigger.
            var zombieObj = zombie.subCharacterView.mainObj;
            zombieObj.GetComponent<TalteRel.unityEngine.transit.CollisionTransit>().onTriggerEnter2D(zombieObj, bullet.GetComponent<Collider2D>());
            // The pistol deals twice the base damage.
            Assert.Equal(max - Player.character.GetBaseDamage() * 2, health.healthAmount);
            Assert.True(bullet.pointer.dropped);
        }

        private static SkillData Skill(string id, string json) {
            var data = new SkillData(new TalteRel.common.RawNode(fastJSON.JSON.Instance.Parse(json)));
            data.id = id;
            return data;
        }

        [Fact]
        public void WeaponSkillFiresItsOwnWeaponAndShieldSkillPutsAShieldForItsDuration() {
            BootWorld();
            foreach (var ammo in DataRepo.ammoCollection) {
                EngineHost.RegisterPrefab(ammo.Value.prefab, p => p.AddComponent<SpriteRenderer>());
            }
            for (int i = 0; i < 8; i++) {
                EngineHost.RegisterPrefab("prefab/characterSkill/Shield" + i, p => Child(p, "S").AddComponent<SpriteRenderer>());
            }
            EngineHost.RegisterPrefab("prefab/ui/ChargePB", p => Child(p, "_ProgressBar").AddComponent<UnityEngine.UI.Image>());
            Player.CreateNewGame(0);
            PlayerView();
            var girl = Player.character.subCharacter;

            var weaponSkill = Assets.game.factory.SkillFactory.Build(girl, Skill("swat_weapon", "{\"weapon\": \"pistol\", \"cooldown\": 1}"));
            Assert.IsType<Assets.game.skills.weapon.WeaponSkill>(weaponSkill);
            AmmoManager.Clear();
            Assert.True(weaponSkill.Use());
            EngineHost.RunFrames(1);
            Assert.NotEmpty(AmmoManager.collection);

            var shieldSkill = Assets.game.factory.SkillFactory.Build(girl, Skill("swat_shield", "{\"duration\": 1, \"cooldown\": 3}"));
            Assert.IsType<Assets.game.skills.swat.SwatShieldSkill>(shieldSkill);
            Assert.True(shieldSkill.Use());
            Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.gameObject.name == "S" && r.gameObject.layer == Layers.ALLY_BULLET_COLLIDER);
            EngineHost.RunFrames(Frames(1.5f));
            Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.gameObject.name == "S" && r.gameObject.layer == Layers.ALLY_BULLET_COLLIDER);
        }

        [Fact]
        public void TheSameTemporaryEffectAgainRestartsItsTicksInsteadOfAddingASecond() {
            Boot();
            Player.CreateNewGame(0);
            var character = Player.character;
            var caster = new Assets.game.character.subCharacter.CommonCharacterData(character.subCharacter);
            Assets.game.effect.EffectUtil.ApplyTemporary(character, caster, "resist", "test", 2, 0.5f, "resist_type", "any", "power", 1f);
            character.effects.Tick(0.6f);
            Assets.game.effect.EffectUtil.ApplyTemporary(character, caster, "resist", "test", 2, 0.5f, "resist_type", "any", "power", 1f);
            Assert.Single(character.effects.FindEffectsByType("resist"));

            character.effects.Tick(0.6f);
            Assert.Single(character.effects.FindEffectsByType("resist"));
            character.effects.Tick(0.5f);
            Assert.Null(character.effects.FindEffectsByType("resist"));
        }

        [Fact]
        public void AnOpenedChestDropsOneOfItsItemsOnce() {
            BootWorld();
            EngineHost.RegisterPrefab("prefab/map/Chest", p => {
                p.AddComponent<BoxCollider2D>();
                Child(p, "ChestTrigger").AddComponent<BoxCollider2D>().isTrigger = true;
            });
            OpenFloorGrid();
            Player.CreateNewGame(0);
            PlayerView();
            DropManager.Init(Player.character);
            var drops = new List<FloorObjBase>();
            Action<object> onDrop = o => drops.Add((FloorObjBase) o);
            GEvent.Attach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onDrop);

            var chestData = DataRepo.chestCollection["chest_common"];
            var chest = new Assets.game.map.chest.ChestObj(chestData, 1, 0, 0, chestData.prefab);
            chest.Open();
            chest.Open();
            GEvent.Detach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onDrop);

            var item = Assert.Single(drops);
            Assert.Contains(item.itemData.id, new[] { "health_potion1", "bullet_box1" });
            Assert.Empty(EngineHost.exceptions);
            DropManager.Clear();
        }
    }
}
