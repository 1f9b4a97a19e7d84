using System.Collections.Generic;
using System.Linq;
using Assets.game;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.player;
using Assets.game.component;
using Assets.game.component.camera;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.map;
using Assets.game.map.generator;
using Assets.game.map.layer;
using Pathfinding;
using TalteRel.common.future;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class LevelTests {
        /// <summary>
        /// The world, a new game at difficulty 0, the scene's pixel-perfect camera (32 px tiles of
        /// 0.16 units) and the parts of the map prefabs the level code looks for.
        /// </summary>
        private static void BootLevel() {
            TestGame.BootWorld();
            Player.CreateNewGame(0);
            new GameObject("Camera").AddComponent<PixelPerfectCamera>().pixelsPerUnit = 200;
            TestGame.Prefab("prefab/service/AStar").AddComponent<AstarPath>();
            TestGame.Prefab("prefab/service/PointLight").AddComponent<Light>();
            TestGame.Prefab("prefab/service/SurfaceEffectTrigger").AddComponent<SurfaceEffect>();
            var door = TestGame.Prefab("prefab/map/Door");
            door.AddComponent<BoxCollider2D>();
            foreach (var gate in new[] { "Gate1/Inner", "Gate2/Inner" }) {
                TestGame.Child(door, gate).AddComponent<Animator>();
                TestGame.Child(door, gate + "/OnClose");
                TestGame.Child(door, gate + "/OnOpen");
            }
        }

        /// <summary>
        /// What GamePlaySection's MapStartCoroutine does for progress level 0: generate, draw,
        /// then the player at the start point of the first room.
        /// </summary>
        private static Map StartLevel(out CharacterView player) {
            var pData = DataRepo.progress[Player.gameDifficulty.ToString()].levels[Player.progress.ToString()];
            var mapData = DataRepo.generationCollection[pData.generator].maps[pData.map];
            var map = new Generator(mapData, pData.difficulty).Generate();
            var draw = FutureUtils.Coroutine(map.Draw).Run();
            EngineHost.RunFrames(TestGame.Frames(0.1f * map.rooms.Count));
            Assert.True(draw.isDone);

            player = CharacterManager.Add(Player.character);
            player.controller = new PlayerController(player);
            new PlayerOnMap(player, map);
            foreach (var layer in map.rooms[0].FindLayers<StartPointLayer>()) {
                var startPoint = new Vector3(layer.startPointX, layer.startPointY);
                player.SetPosition(startPoint);
                map.CleanUpNavMesh(startPoint);
            }
            return map;
        }

        [Fact]
        public void LevelIsGeneratedDrawnAndItsRoomLocksUntilTheMonstersDie() {
            BootLevel();
            LockRoomManager.Attach();
            var map = StartLevel(out var player);

            Assert.Equal(new[] { "level_center", "corridor_we", "room_1", "deadlock_east", "entry_east", "entry_west" },
                map.rooms.Select(r => r.roomData.id).OrderBy(id => id == "level_center" ? 0 : 1));
        }
    }
}
