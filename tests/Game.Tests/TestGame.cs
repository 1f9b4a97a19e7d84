using System;
using System.Collections.Generic;
using System.IO;
using Assets.game;
using Assets.game.component.animation;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.description.chest;
using Assets.game.description.drop;
using Assets.game.description.effect;
using Assets.game.description.elixir;
using Assets.game.description.gamble;
using Assets.game.description.generation;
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
using Assets.preloader.future;
using UnityEngine;

namespace Game.Tests {
    /// <summary>
    /// Shared set-up of the tests: a fresh engine with the game's data loaded as the start-up
    /// does, and the parts of the prefabs the game code looks for.
    /// </summary>
    internal static class TestGame {
        internal static string RepoRoot() {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "_data"))) {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        /// <summary>
        /// Fresh engine, empty player prefs, and the game's data loaded as the start-up does.
        /// </summary>
        internal static void Boot() {
            // What leaving the gameplay section clears, then a fresh engine.
            CharacterManager.Clear();
            EngineHost.Reset();
            var root = RepoRoot();
            EngineHost.SetDataPath(Path.Combine(root, "Assets"));
            EngineHost.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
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

        internal static int Frames(float seconds) {
            return (int) Math.Ceiling(seconds / EngineHost.frameStep);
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
                p.AddComponent<Pathfinding.Seeker>();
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
        /// Boot, the prefabs of the data's characters and weapons, and the audio ids.
        /// </summary>
        internal static void BootWorld() {
            Boot();
            if (!GameGlobal.data.ContainsKey("audio")) {
                GameGlobal.data["audio"] = new TalteRel.common.RawNode(new Dictionary<string, object>());
            }
            foreach (var c in DataRepo.characterCollection) CharacterPrefab(c.Value.prefab);
            foreach (var w in DataRepo.weaponCollection) WeaponPrefab(w.Value.prefab);
        }
    }
}
