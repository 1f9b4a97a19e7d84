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
using Assets.preloader.future;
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
        /// under dir, so no test sees another's saves, and a fixed random seed, so runs repeat.
        /// </summary>
        internal static void Machine(string dir) {
            EngineHost.Reset();
            EngineHost.SetDataPath(Path.Combine(RepoRoot(), "Assets"));
            EngineHost.SetPersistentDataPath(Path.Combine(dir, "local"));
            SteamStandIn.RemoteStorageFolder = Path.Combine(dir, "cloud");
            UnityEngine.Random.InitState(1);
        }

        /// <summary>
        /// Fresh engine and folders, and the game's data loaded as the start-up does.
        /// </summary>
        internal static void Boot() {
            // What leaving the gameplay section clears.
            CharacterManager.Clear();
            Machine(NewDir());
            var load = new LoadRepoPromise();
            load.Run();
            GameGlobal.data = load.data;
            Collections(load.data);
        }

        /// <summary>
        /// The same collections, in the same order, as AppStart builds them.
        /// </summary>
        internal static void Collections(Dictionary<string, RawNode> data) {
            DataRepo.spawnPointCollection = new SpawnPointDataCollection(data["spawnpoints"]);
            DataRepo.characterCollection = new CharacterDataCollection(data["characters"]);
            DataRepo.fullMapCollection = new RoomDataCollection(data["maps"]);
            DataRepo.roomCollection = new RoomDataCollection(data["rooms"]);
            DataRepo.tileSetCollection = new TileSetDataCollection(data["tile_sets"]);
            DataRepo.weaponCollection = new WeaponDataCollection(data["weapons"]);
            DataRepo.ammoCollection = new AmmoDataCollection(data["ammo"]);
            DataRepo.explosionCollection = new ExplosionDataCollection(data["explosion"]);
            DataRepo.generationCollection = new GenerationDataCollection(data["generation"]);
            DataRepo.effectCollection = new EffectDataCollection(data["effects"]);
            DataRepo.skillCollection = new SkillDataCollection(data["skills"]);
            DataRepo.surfaceCollection = new SurfaceDataCollection(data["surfaces"]);
            DataRepo.itemCollection = new ItemDataCollection(data["items"]);
            DataRepo.dropCollection = new DropCategoryDataCollection(data["drop"]);
            DataRepo.progress = new ProgressDataCollection(data["progress"]);
            DataRepo.chestCollection = new ChestDataCollection(data["chest"]);
            DataRepo.pedestalCollection = new PedestalDataCollection(data["pedestal"]);
            DataRepo.perkDataCollection = new PerkDataCollection(data["perks"]);
            DataRepo.musicLevelCollection = new MusicLevelDataCollection(data["music"]);
            DataRepo.speechDataCollection = new SpeechDataCollection(data["speech"]);
            DataRepo.elixirDataCollection = new ElixirDataCollection(data["elixir"]);
            DataRepo.gambleDataCollection = new GambleDataCollection(data["gamble"]);
            DataRepo.wheelDataCollection = new WheelDataCollection(data["wheel"]);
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
        /// hold: a sprite and a trigger, an animator of one clip, a trigger, a chest's solid body and
        /// its trigger.
        /// </summary>
        internal static void BootArena() {
            BootWorld();
            foreach (var a in DataRepo.ammoCollection) {
                EngineHost.RegisterPrefab(a.Value.prefab, p => {
                    p.AddComponent<SpriteRenderer>();
                    p.AddComponent<CircleCollider2D>().isTrigger = true;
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

        // Load fills the input tables once per process (a second call throws on the keys it already
        // holds); another test's start-up may have run it.
        internal static void LoadInput() {
            try {
                InputManager.Load();
            } catch (ArgumentException) {
            }
        }

        /// <summary>
        /// As the gameplay section starts a level: shared sounds, the player's view, control and camera.
        /// </summary>
        internal static CharacterView PlayerView() {
            LoadInput();
            Assets.game.audio.GlobalAudioPlayer.Create();
            var view = CharacterManager.Add(Player.character);
            view.controller = new PlayerController(view);
            new Assets.game.component.text.CameraController(CameraPrefab()).SetCharacter(view);
            return view;
        }

        // The trigger contact the engine raises when a collider enters the object's trigger; its
        // CollisionTransit hands it on.
        internal static void Contact(GameObject trigger, GameObject other) {
            trigger.GetComponent<CollisionTransit>().onTriggerEnter2D(trigger, other.GetComponent<Collider2D>());
        }
    }
}
