using System.Collections.Generic;
using System.Linq;
using Assets.game;
using Assets.game.character;
using Assets.game.character.controller.ai.ally.moveAndHit;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.enemy.moveAndHit;
using Assets.game.character.model;
using Assets.game.component;
using Assets.game.component.pointer;
using Assets.game.component.text;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.map;
using Assets.game.map.generator;
using Assets.game.map.layer;
using Assets.game.util;
using Pathfinding;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
    public class LevelTests {
        /// <summary>
        /// The world, a new game at difficulty 0, and the parts of the level's prefabs the code
        /// looks for.
        /// </summary>
        private static void BootLevel() {
            BootWorld();
            Player.CreateNewGame(0);
        }

        private static bool Locked(Room room) {
            var door = room.attachedRooms.SelectMany(r => r.GetTaggedObjects("door")).First();
            return door.transform.Find("Gate1/Inner/OnClose").gameObject.activeSelf;
        }

        [Fact]
        public void LevelIsGeneratedDrawnAndItsRoomLocksUntilTheMonstersDieThenThePortalsOpen() {
            if (Launch.Fresh(this)) return;
            BootLevel();
            var map = EnterLevel(out var player);

            // The centre, a corridor to the room, the entry pieces on both doors of the corridor
            // and a dead end on the room's other door.
            Assert.Equal(new[] { "corridor_we", "deadlock_east", "entry_east", "entry_west", "level_center", "room_1" },
                map.rooms.Select(r => r.roomData.id).OrderBy(id => id));
            var room = map.rooms.Single(r => r.roomData.id == "room_1");
            Assert.True(room.main && room.lockedAfterEnter);
            Assert.Equal(2, room.monsters.Count);

            // Its layers are drawn: chest, pedestal of a mask the player lacks, light, surface,
            // and the corridor's trap runs its AI.
            Assert.Equal("chest_common", room.FindLayers<ChestLayer>()[0].chestObj.chestData.id);
            Assert.Equal("girl1_mask", room.FindLayers<PedestalLayer>()[0].pedestal.pedestalData.id);
            Assert.Single(room.roomGroup.GetComponentsInChildren<Light>());
            Assert.Single(room.roomGroup.GetComponentsInChildren<SurfaceEffect>());
            var trap = CharacterManager.collection.Single(v => v.character.subCharacter.characterData.id == "trap_turret");
            Assert.Equal("AITrapController", trap.controller.GetType().Name);

            // The grid is scanned: walls are blocked, the room's floor can be reached from the start.
            var graph = (GridGraph) AstarPath.active.graphs[0];
            var start = graph.GetNearest(player.GetPosition()).node;
            Assert.True(start.Walkable);
            Assert.Equal(start.Area, graph.GetNearest(Middle(room)).node.Area);
            var wall = room.FindLayers<PolyLayer>()[0].boxes[0];
            Assert.False(graph.GetNearest(wall.bounds.center).node.Walkable);

            // Entering the room closes its doors; the monsters come after 3 s; when they die the
            // doors open and the room stays completed.
            Assert.False(Locked(room));
            player.SetPosition(Middle(room));
            EngineHost.RunFrames(1);
            Assert.True(Locked(room));
            EngineHost.RunFrames(Frames(3.1f));
            var zombies = CharacterManager.GetAllWithId("zombie").ToList();
            Assert.Equal(2, zombies.Count);

            // A held move key walks the player; a click shoots the zombie under the cursor.
            var from = player.GetPosition();
            EngineHost.SetKey(KeyCode.D, true);
            EngineHost.RunFrames(Frames(0.3f));
            EngineHost.SetKey(KeyCode.D, false);
            Assert.True(player.GetPosition().x > from.x + 0.1f);
            var health = zombies[0].character.subCharacter.health;
            int full = health.healthAmount;
            Shoot(zombies[0]);
            Assert.True(health.healthAmount < full);

            zombies[0].character.subCharacter.health.Kill();
            Assert.True(Locked(room));
            zombies[1].character.subCharacter.health.Kill();
            Assert.False(Locked(room));
            Assert.True(room.completed);

            // With every monster gone the exit and hub portals open.
            EngineHost.RunFrames(Frames(3.5f));
            Assert.NotNull(map.portalObj);
            Assert.NotNull(map.portalHubObj);

            // The corridor's trap burns the player in front of it.
            int before = Player.character.subCharacter.health.healthAmount;
            player.SetPosition(trap.GetPosition() + new Vector2(0.3f, 0));
            EngineHost.RunFrames(Frames(8f));
            Assert.True(Player.character.subCharacter.health.healthAmount < before);
            Assert.Empty(EngineHost.exceptions);
        }

        // A new game's second level sends a champion once its room is clear; its last level
        // holds the difficulty's boss in its room.
        [Theory]
        [InlineData(1, "champion")]
        [InlineData(2, "boss")]
        public void TheSecondLevelSendsAChampionAndTheLastHoldsTheBoss(int progress, string kind) {
            if (Launch.Fresh(this, new object[] { progress, kind })) return;
            BootLevel();
            Player.progress = progress;
            var map = EnterLevel(out var player);
            player.SetPosition(Middle(map.rooms.Single(r => r.main && r.lockedAfterEnter)));
            EngineHost.RunFrames(Frames(3.2f));
            bool Met() => CharacterManager.collection.Any(v => kind == "boss" ? v.character.subCharacter.characterData.boss : v.character.subCharacter.characterData.champion);
            for (int i = 0; i < 10 && !Met(); i++) {
                foreach (var monster in CharacterManager.collection.Where(v => v.character.layer == 21).ToList()) monster.character.subCharacter.health.Kill();
                EngineHost.RunFrames(Frames(1f));
            }
            Assert.True(Met());
            if (kind == "boss") {
                // The boss acts on the player a unit away, and a pistol shot from half a unit hurts it.
                var boss = Assert.Single(CharacterManager.GetAllWithId("sukub_rokurokubi"));
                int health = Player.character.subCharacter.health.healthAmount;
                player.SetPosition(boss.GetPosition() - new Vector2(1f, 0));
                EngineHost.RunFrames(Frames(8f));
                Assert.True(Player.character.subCharacter.health.healthAmount < health);
                var bossHealth = boss.character.subCharacter.health;
                int full = bossHealth.healthAmount;
                player.SetPosition(boss.GetPosition() - new Vector2(0.5f, 0));
                EngineHost.RunFrames(1);
                Shoot(boss);
                Assert.True(bossHealth.healthAmount < full);
            }
            EngineHost.RunFrames(Frames(1f));
            Assert.Empty(EngineHost.exceptions);
        }

        // A click on the character under the cursor, and the shot's flight.
        private static void Shoot(CharacterView target) {
            EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(target.GetPosition()));
            EngineHost.SetMouseButton(0, true);
            EngineHost.RunFrames(Frames(0.3f));
            EngineHost.SetMouseButton(0, false);
        }

        [Fact]
        public void TheGeneratedWheelIsDrawnAndThePlayersUseKeyAppliesItsEffectAndRemovesIt() {
            if (Launch.Fresh(this)) return;
            BootLevel();
            var map = EnterLevel(out var player);

            // The generator gives the room's wheel layer one of the level's wheels, and Map draws it.
            var layer = map.rooms.Single(r => r.roomData.id == "room_1").FindLayers<WheelLayer>().Single();
            Assert.Equal("wheel_basic", layer.wheelId);
            Assert.Equal(layer.wheelId, layer.wheel.wheelData.id);
            var trigger = Object.FindObjectsOfType<WheelPointer>().Single(p => p.pointer == layer.wheel).gameObject;
            Assert.Equal(9, trigger.layer);

            // The player steps on its trigger and presses the use key: the wheel applies its one
            // effect and is gone.
            Assert.Null(Player.character.effects.FindEffectsByType("perk_regeneration"));
            StepOn(player, trigger);
            EngineHost.SetKey(KeyCode.E, true);
            EngineHost.RunFrames(1);
            EngineHost.SetKey(KeyCode.E, false);
            Assert.Single(Player.character.effects.FindEffectsByType("perk_regeneration"));
            Assert.True(layer.wheel.dropped);
            EngineHost.RunFrames(1);
            Assert.Empty(Object.FindObjectsOfType<WheelPointer>());
            Assert.Empty(EngineHost.exceptions);
        }

        private static CharacterView Friend(string id, CharacterView owner) {
            var friend = CharacterManager.Add(new Character(20, new SubCharacter(DataRepo.characterCollection[id], false), 0));
            ((AIControllerBase) friend.controller).SetOwner(owner);
            friend.SetPosition(owner.GetPosition() + new Vector2(0, -0.3f));
            return friend;
        }

        [Fact]
        public void EnemyAndAllyFindTheirTargetsAndTheEnemyWalksAnAStarPathToItsOwnAndHits() {
            if (Launch.Fresh(this)) return;
            BootLevel();
            EnterLevel(out var player);
            var start = player.GetPosition();

            // A zombie spawned as the level spawns monsters, its config with an on-hit effect, and a
            // friend as the perk adds one.
            DataRepo.characterCollection["zombie"].controller.dictionary["effect"] = "slow";
            var zombie = SpawnUtil.Spawn("zombie", 21, start + new Vector2(1.6f, 0));
            var enemyAI = Assert.IsType<AIMoveAndHitController>(zombie.controller);
            var allyAI = Assert.IsType<AIMoveAndHitAllyController>(Friend("friend3_melee", player).controller);
            Path path = null;
            enemyAI.data.walker.pathCalculate += p => path = p;

            float before = Vector2.Distance(zombie.GetPosition(), start);
            EngineHost.RunFrames(Frames(0.5f));

            Assert.Same(player, enemyAI.data.target);
            Assert.Same(zombie, allyAI.data.target);
            Assert.NotNull(path);
            Assert.True(path.vectorPath.Count > 1);
            Assert.True(Vector2.Distance(path.vectorPath[path.vectorPath.Count - 1], start) < 0.5f);
            Assert.True(Vector2.Distance(zombie.GetPosition(), start) < before - 0.3f);

            // There it hits the player and slows them.
            int health = Player.character.subCharacter.health.healthAmount;
            for (int i = 0; i < Frames(4f) && Player.character.subCharacter.health.healthAmount == health; i++) {
                EngineHost.RunFrames(1);
            }
            Assert.True(Player.character.subCharacter.health.healthAmount < health);
            Assert.Single(Player.character.effects.FindEffectsByType("modify_speed"));
            Assert.Empty(EngineHost.exceptions);
        }

        private static Map Generate() {
            var pData = DataRepo.progress[Player.gameDifficulty.ToString()].levels[Player.progress.ToString()];
            new CameraController(LevelData().camera);
            return new Generator(LevelData(), pData.difficulty).Generate();
        }

        private static IEnumerable<Vector2> Doors(Room room) {
            foreach (var direction in new[] { "east", "west", "north", "south" }) {
                if (room.DoorExist(direction)) {
                    yield return room.GetLocalDoorXY(direction) + new Vector2(room.x, room.y);
                }
            }
        }

        [Fact]
        public void GeneratedRoomsMeetDoorToDoorWithoutOverlappingAndEveryDoorOfARoomIsCapped() {
            if (Launch.Fresh(this)) return;
            BootLevel();
            var map = Generate();

            // Rooms and corridors never overlap; a corridor's doors lie one tile past the doors of
            // the rooms it joins.
            var placed = map.rooms.Where(r => !r.entry).ToList();
            foreach (var a in placed) {
                foreach (var b in placed.Where(b => b != a)) {
                    Assert.False(new Rect(a.x, a.y, a.width, a.height).Overlaps(new Rect(b.x, b.y, b.width, b.height)));
                }
            }
            var corridor = placed.Single(r => !r.main);
            foreach (var door in Doors(corridor)) {
                Assert.Single(placed.Where(r => r.main).SelectMany(Doors), d => Vector2.Distance(d, door) == 1);
            }

            // Each door of a room carries one entry piece or dead end, placed on that door.
            foreach (var room in placed.Where(r => r.main)) {
                var pieces = room.attachedRooms.SelectMany(Doors).ToList();
                Assert.Equal(Doors(room).OrderBy(d => d.x), pieces.OrderBy(d => d.x));
            }
        }

        [Fact]
        public void MonstersOfTheLevelsDifficultyGoToTheRoomNotTheCentreAndNoPedestalGivesTheMaskWorn() {
            if (Launch.Fresh(this)) return;
            BootLevel();
            for (int difficulty = 0; difficulty < 3; difficulty++) {
                Player.CreateNewGame(difficulty);
                var map = Generate();
                var level = DataRepo.progress[difficulty.ToString()].levels["0"];
                int amount = DataRepo.spawnPointCollection["sp_basic"].difficulty[level.difficulty].spawnMonsters.Single().Value.amount;

                Assert.Empty(map.rooms[0].monsters);
                Assert.Equal(amount, map.rooms.Sum(r => r.monsters.Count));
                Assert.All(map.rooms.Where(r => r.monsters.Count > 0), r => Assert.True(r.main && r.lockedAfterEnter));
                // The trap layer of the corridor is taken whatever the difficulty.
                Assert.Single(map.rooms.Single(r => r.roomData.id == "corridor_we").traps);
                var pedestal = map.rooms.SelectMany(r => r.FindLayers<PedestalLayer>()).Single().pedestalId;
                Assert.NotEqual(Player.character.subCharacter.characterData.id, DataRepo.pedestalCollection[pedestal].character);
            }
        }
    }
}
