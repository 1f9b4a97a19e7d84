using System;
using System.Collections.Generic;
using System.IO;
using Assets.game;
using Assets.game.character;
using Assets.game.character.controller.player;
using Assets.game.component.animation;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.description.chest;
using Assets.game.description.drop;
using Assets.game.description.effect;
using Assets.game.description.elixir;
using Assets.game.description.gamble;
using Assets.game.description.generation;
using Assets.game.description.generation.map;
using Assets.game.description.items;
using Assets.game.description.map;
using Assets.game.description.map.tileSet;
using Assets.game.description.music;
using Assets.game.description.pedestal;
using Assets.game.description.perks;
using Assets.game.description.progress;
using Assets.game.description.shooting.ammo;
using Assets.game.description.shooting.explosion;
using Assets.game.description.shooting.weapon;
using Assets.game.description.skills;
using Assets.game.description.spawn;
using Assets.game.description.speech;
using Assets.game.description.surface;
using Assets.game.description.wheel;
using Assets.game.manager;
using Assets.game.manager.inputManager;
using Assets.preloader;
using UnityEngine.SceneManagement;
using Xunit;
using Pathfinding;
using Path = System.IO.Path;
using Steamworks;
using TalteRel.common;
using TalteRel.unityEngine.transit;
using UnityEngine;

namespace Game.Tests {
    /// <summary>
    /// Shared set-up of the tests: a fresh engine with its own save folders, the game's data loaded
    /// as the start-up does, and the parts of the prefabs the game code looks for.
    /// </summary>
    internal static class TestGame {
        internal static string RepoRoot() {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "_data"))) {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        internal static string NewDir() {
            return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// A fresh engine on the game's assets, its local (PlayerPrefs) and Steam cloud folders
        /// under dir, so no test sees another's saves, a copy not marked owned, and a fixed random
        /// seed, so runs repeat.
        /// </summary>
        internal static void Machine(string dir) {
            EngineHost.Reset();
            EngineHost.SetDataPath(Path.Combine(RepoRoot(), "Assets"));
            EngineHost.SetPersistentDataPath(Path.Combine(dir, "local"));
            SteamStandIn.RemoteStorageFolder = Path.Combine(dir, "cloud");
            SteamStandIn.SetOwned(false);
            UnityEngine.Random.InitState(1);
        }

        /// <summary>
        /// In a launch of its own (Launch.Fresh): a fresh machine, the copy marked owned by the
        /// test's own call, and the boot run from the Start scene's Preloader until AppStart is done.
        /// </summary>
        internal static void Boot() {
            Assert.True(Launch.inLaunch);
            Machine(NewDir());
            SteamStandIn.SetOwned(true);
            EngineHost.RegisterScene("Start", () => new GameObject("Preloader").AddComponent<Preloader>());
            SceneManager.LoadScene("Start");
            for (int i = 0; i < 100 && !AppStart.isInit; i++) {
                EngineHost.RunFrames(1);
            }
            Assert.True(AppStart.isInit);
        }

        internal static int Frames(float seconds) {
            return (int) Math.Ceiling(seconds / EngineHost.frameStep);
        }

        // A record read by the game's own description classes, as they read the data files.
        internal static RawNode Record(string json) {
            return new RawNode(fastJSON.JSON.Instance.Parse(json.Replace('\'', '"')));
        }

        // Prefabs are blank placeholders on the stand-in; a test gives the cached prefab the parts
        // the game code looks for, as the game's prefabs have them.
        internal static GameObject Prefab(string path) {
            return Resources.Load<GameObject>(path);
        }

        internal static GameObject Child(GameObject root, string path) {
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

        internal static void CharacterPrefab(string path) {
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

        internal static void WeaponPrefab(string path) {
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
        internal static void BootWorld() {
            Boot();
            foreach (var c in DataRepo.characterCollection) CharacterPrefab(c.Value.prefab);
            foreach (var w in DataRepo.weaponCollection) WeaponPrefab(w.Value.prefab);
        }

        /// <summary>
        /// The world on an open floor, plus what the ammo, shot flash, floor item and chest prefabs
        /// hold: a sprite and a solid collider, an animator of one clip, a trigger, a chest's solid
        /// body and its trigger.
        /// </summary>
        internal static void BootArena() {
            BootWorld();
            foreach (var a in DataRepo.ammoCollection) {
                EngineHost.RegisterPrefab(a.Value.prefab, p => {
                    p.AddComponent<SpriteRenderer>();
                    p.AddComponent<CircleCollider2D>().radius = 0.04f;
                });
            }
            foreach (var w in DataRepo.weaponCollection) {
                if (w.Value.shotPrefab == "") continue;
                EngineHost.RegisterPrefab(w.Value.shotPrefab, p => p.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(w.Value.shotPrefab));
            }
            foreach (var i in DataRepo.itemCollection) {
                EngineHost.RegisterPrefab(i.Value.floorPrefab, p => p.AddComponent<CircleCollider2D>().isTrigger = true);
            }
            foreach (var c in DataRepo.chestCollection) {
                EngineHost.RegisterPrefab(c.Value.prefab, p => {
                    p.AddComponent<BoxCollider2D>();
                    Child(p, "ChestTrigger").AddComponent<BoxCollider2D>().isTrigger = true;
                });
            }
            // The A* object a level makes, its grid scanned over an open floor around the origin.
            var astar = new GameObject("AStar").AddComponent<AstarPath>();
            var graph = (GridGraph) astar.graphs[0];
            graph.SetDimensions(80, 80, 0.08f);
            graph.center = Vector3.zero;
            AstarPath.active.Scan();
        }

        internal static GenerationMapData LevelData() {
            var level = DataRepo.progress[Player.gameDifficulty.ToString()].levels[Player.progress.ToString()];
            return DataRepo.generationCollection[level.generator].maps[level.map];
        }

        /// <summary>
        /// The level's camera prefab: a main camera keeping 32 px tiles of 0.16 units pixel-perfect.
        /// </summary>
        internal static string CameraPrefab() {
            var path = LevelData().camera;
            EngineHost.RegisterPrefab(path, p => {
                p.tag = "MainCamera";
                p.AddComponent<Camera>();
                p.AddComponent<Assets.game.component.camera.PixelPerfectCamera>().pixelsPerUnit = 200;
            });
            return path;
        }

        /// <summary>
        /// As the gameplay section starts a level: shared sounds, the player's view, control and camera.
        /// </summary>
        internal static CharacterView PlayerView() {
            Assets.game.audio.GlobalAudioPlayer.Create();
            var view = CharacterManager.Add(Player.character);
            view.controller = new PlayerController(view);
            new Assets.game.component.text.CameraController(CameraPrefab()).SetCharacter(view);
            return view;
        }

        // The character steps onto the object: its physics contacts come with the next fixed steps.
        internal static void StepOn(CharacterView who, GameObject what) {
            who.SetPosition(what.transform.position);
            EngineHost.RunFrames(2);
        }
    }
}
