using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.game;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.controller.player;
using Assets.game.component.animation;
using Assets.game.description;
using Assets.game.description.generation.map;
using Assets.game.description.shooting.weapon;
using Assets.game.manager;
using Assets.preloader;
using UnityEngine.SceneManagement;
using Xunit;
using Pathfinding;
using Path = System.IO.Path;
using Steamworks;
using TalteRel.common;
using UnityEngine;

namespace Game.Tests {
    /// <summary>
    /// Shared set-up of the tests: a fresh engine with its own save folders, the game's data loaded
    /// as the start-up does, and the parts of the prefabs the game code looks for.
    /// </summary>
    internal static partial class TestGame {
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
        /// The Start scene holds the menu and the other scenes are registered when menus is true;
        /// else it holds only the Preloader and what every scene holds.
        /// </summary>
        internal static void Boot(string dir = null, bool menus = false) {
            Assert.True(Launch.inLaunch);
            Machine(dir ?? NewDir());
            SteamStandIn.SetOwned(true);
            ScreenArt();
            if (menus) {
                Scenes();
            } else {
                EngineHost.RegisterScene("Start", () => {
                    new GameObject("Preloader").AddComponent<Preloader>();
                    Common();
                });
            }
            SceneManager.LoadScene("Start");
            for (int i = 0; i < 100 && !AppStart.isInit; i++) {
                EngineHost.RunFrames(1);
            }
            Assert.True(AppStart.isInit);
        }

        /// <summary>
        /// Boot, a new game, and a zombie off the map whose hit dice are 10.
        /// </summary>
        internal static Character Zombie() {
            Boot();
            Player.CreateNewGame(0);
            return new Character(21, new SubCharacter(DataRepo.characterCollection["zombie"]), 10);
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

        // A character: its hit collider and body, a solid collider at its feet that walls stop,
        // its view with the points its weapons and skills use, and the animator its kind reads (a
        // "Robot" prefab's RobotCustomAnimator, else the plain one).
        internal static void CharacterPrefab(string path) {
            EngineHost.RegisterPrefab(path, p => {
                Art(p, ":CapsuleCollider2D@0.12,Rigidbody2D,Seeker", "WallCollider:BoxCollider2D@0.08", "View/Body:SpriteRenderer,Animator",
                    "View/Weapon", "View/Hand0:SpriteRenderer", "View/Hand1:SpriteRenderer", "View/Shadow:SpriteRenderer", "View/SkillSphere:CircleCollider2D*@0.4",
                    "View/WeaponPoint0", "View/WeaponPoint1", "View/SuccubusSummon", "View/SuccubusCharge");
                for (int i = 0; i < 8; i++) Art(p, "View/FirePoint" + i, "View/Body/StoneSkin" + i + "+0");
                var kind = PartType(path.Substring(path.LastIndexOf('/') + 1) + "CustomAnimator", typeof(CustomAnimator));
                var animator = Child(p, "View/Body").AddComponent(kind);
                // Its clips, by the names the skills and attacks ask the length of, and its clip table.
                var clips = new RuntimeAnimatorController();
                typeof(RuntimeAnimatorController).GetProperty("animationClips").SetValue(clips, Array.ConvertAll(new[] { "idle", "run", "hit", "skill_on", "skill_off", "attack_0", "attack_1", "attack_2", "attack_3" }, n => new AnimationClip { name = n }));
                Child(p, "View/Body").GetComponent<Animator>().runtimeAnimatorController = clips;
                var transitions = kind.GetField("transitions");
                transitions.SetValue(animator, Transitions(transitions.FieldType));
            });
        }

        // The clip of a row: that of its first flag set among these, else idle.
        private static readonly (string flag, string clip)[] flagClips = {
            ("hit", "hit"), ("attackIn", "attack_0"), ("attack", "attack_1"), ("attackOut", "attack_2"), ("skillOn", "skill_on"), ("skillOff", "skill_off"), ("skill", "attack_3"), ("run", "run")
        };

        // A clip table: a row for each combination of the flags of its kind of row, in each of the four directions.
        private static IList Transitions(Type tableType) {
            var table = (IList) Activator.CreateInstance(tableType);
            var row = tableType.GetGenericArguments()[0];
            var flags = Array.FindAll(row.GetFields(), f => f.FieldType == typeof(bool));
            for (int set = 0; set < 1 << flags.Length; set++) {
                for (int direction = 0; direction < 4; direction++) {
                    var t = (Assets.game.component.animation.Transition) Activator.CreateInstance(row);
                    t.direction = direction;
                    for (int i = 0; i < flags.Length; i++) flags[i].SetValue(t, (set >> i & 1) == 1);
                    var first = Array.Find(flagClips, c => Array.Exists(flags, f => f.Name == c.flag && (bool) f.GetValue(t)));
                    t.clipName = first.clip ?? "idle";
                    table.Add(t);
                }
            }
            return table;
        }

        // A melee weapon strikes with its trigger collider.
        internal static void WeaponPrefab(WeaponData weapon) {
            PrefabArt(weapon.prefab, weapon.handType.StartsWith("range") ? "" : ":BoxCollider2D*@0.16", weapon.handType.Contains("chain") ? "Image:SpriteRenderer,Animator" : "Image:SpriteRenderer", "Image/Hand0", "Image/Hand1", "Image/Fire", "Image/Shot");
        }

        /// <summary>
        /// What the prefabs of the data's characters, weapons, ammo (a sprite and a solid
        /// collider), shot flashes (an animator of one clip), floor items (a trigger) and chests (a
        /// solid body and its trigger) hold, and those of a level's map and cameras.
        /// </summary>
        internal static void WorldArt() {
            foreach (var c in DataRepo.characterCollection) {
                CharacterPrefab(c.Value.prefab);
                PrefabArt(c.Value.bloodPrefab, ":ParticleSystem");
            }
            foreach (var w in DataRepo.weaponCollection) {
                WeaponPrefab(w.Value);
                PrefabArt(w.Value.swingPrefab, ":SpriteRenderer,BoxCollider2D*@0.16");
                if (w.Value.shotPrefab == "") continue;
                EngineHost.RegisterPrefab(w.Value.shotPrefab, p => p.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(w.Value.shotPrefab));
            }
            foreach (var a in DataRepo.ammoCollection) {
                EngineHost.RegisterPrefab(a.Value.prefab, p => {
                    p.AddComponent<SpriteRenderer>();
                    p.AddComponent<CircleCollider2D>().radius = 0.02f;
                });
            }
            foreach (var i in DataRepo.itemCollection) PrefabArt(i.Value.floorPrefab, ":CircleCollider2D*@0.12", "Icon:SpriteRenderer");
            foreach (var c in DataRepo.chestCollection) PrefabArt(c.Value.prefab, ":SpriteRenderer,BoxCollider2D@0.16", "ChestTrigger:BoxCollider2D*@0.24");
            foreach (var g in DataRepo.generationCollection) {
                foreach (var m in g.Value.maps) {
                    // A main camera keeping 32 px tiles of 0.16 units pixel-perfect.
                    EngineHost.RegisterPrefab(m.Value.camera, p => {
                        p.tag = "MainCamera";
                        p.AddComponent<Camera>();
                        p.AddComponent<Assets.game.component.camera.PixelPerfectCamera>().pixelsPerUnit = 200;
                    });
                }
            }
            foreach (var e in DataRepo.elixirDataCollection) PrefabArt(e.Value.prefab, ":SpriteRenderer");
            foreach (var s in DataRepo.surfaceCollection) PrefabArt(s.Value.prefab, ":SurfaceEffect", "P0:SpriteRenderer");
            // The skills' shields and the charge bar over a character.
            for (int i = 0; i < 8; i++) PrefabArt("prefab/characterSkill/Shield" + i, "S:SpriteRenderer");
            EngineHost.RegisterPrefab("prefab/ui/ChargePB", p => Child(p, "_ProgressBar").AddComponent<UnityEngine.UI.Image>());
            foreach (var item in new[] { "map/consumables/elixir/Selected", "shop/SpecialEmptyItem", "shop/SpecialWeaponItem", "shop/SpecialMaskItem" }) PrefabArt("prefab/" + item, ":SpriteRenderer");
            PrefabArt("prefab/service/AStar", ":AstarPath");
            PrefabArt("prefab/service/PointLight", ":Light");
            PrefabArt("prefab/service/SurfaceEffectTrigger", ":SurfaceEffect");
            PrefabArt("prefab/map/Pedestal", ":SpriteRenderer", "Mask:SpriteRenderer", "Trigger:BoxCollider2D*@0.24");
            PrefabArt("prefab/map/Wheel", ":SpriteRenderer,BoxCollider2D@0.16", "Trigger:BoxCollider2D*@0.24");
            PrefabArt("prefab/map/Portal", ":CircleCollider2D*@0.16", "PortalParticles/PortalSpiral");
            PrefabArt("prefab/particle/portal/PortalHub", ":CircleCollider2D*@0.16");
            EngineHost.RegisterPrefab("prefab/map/Door", door => {
                foreach (var gate in new[] { "Gate1/Inner", "Gate2/Inner" }) {
                    Art(door, gate + ":Animator", gate + "/OnOpen");
                    Child(door, gate + "/OnClose").SetActive(false);
                }
            });
        }

        /// <summary>
        /// Boot and the world's prefabs.
        /// </summary>
        internal static void BootWorld() {
            Boot();
            WorldArt();
        }

        /// <summary>
        /// The world on an open floor: the A* object a level makes, its grid scanned over an open
        /// floor around the origin.
        /// </summary>
        internal static void BootArena() {
            BootWorld();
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
        /// As the gameplay section starts a level: shared sounds, the player's view, control and camera.
        /// </summary>
        internal static CharacterView PlayerView() {
            Assets.game.audio.GlobalAudioPlayer.Create();
            var view = CharacterManager.Add(Player.character);
            view.controller = new PlayerController(view);
            new Assets.game.component.text.CameraController(LevelData().camera).SetCharacter(view);
            return view;
        }

        // The player presses the key and lets it go.
        internal static void Press(KeyCode key) {
            EngineHost.SetKey(key, true);
            EngineHost.RunFrames(Frames(0.05f));
            EngineHost.SetKey(key, false);
            EngineHost.RunFrames(Frames(0.05f));
        }

        // The character steps onto the object: its physics contacts come with the next fixed steps.
        internal static void StepOn(CharacterView who, GameObject what) {
            who.SetPosition(what.transform.position);
            EngineHost.RunFrames(2);
        }

        private static readonly Dictionary<string, Type> partTypes = new Dictionary<string, Type>();

        // A component type of the engine or the game by its class name (or the fallback).
        private static Type PartType(string name, Type fallback = null) {
            if (partTypes.Count == 0) {
                foreach (var assembly in new[] { typeof(GameObject).Assembly, typeof(GameGlobal).Assembly, typeof(AstarPath).Assembly }) {
                    foreach (var type in assembly.GetTypes()) {
                        if (typeof(Component).IsAssignableFrom(type)) partTypes[type.Name] = type;
                    }
                }
            }
            return partTypes.TryGetValue(name, out var found) ? found : fallback ?? partTypes[name];
        }

        /// <summary>
        /// Gives root the children and parts an asset holds, each "path/to/child:Part,Part"; a
        /// collider marked * is a trigger, and @s gives it a size of s units. A child named by its
        /// path alone is an empty object.
        /// </summary>
        internal static void Art(GameObject root, params string[] parts) {
            foreach (var part in parts) {
                var split = part.Split(':');
                var go = split[0].Length == 0 ? root : Child(root, split[0]);
                if (split.Length < 2) continue;
                foreach (var entry in split[1].Split(',')) {
                    var name = entry.Split('@');
                    var added = go.AddComponent(PartType(name[0].TrimEnd('*')));
                    if (name[0].EndsWith("*")) ((Collider2D) added).isTrigger = true;
                    if (name.Length < 2) continue;
                    var size = float.Parse(name[1], System.Globalization.CultureInfo.InvariantCulture);
                    if (added is BoxCollider2D box) box.size = new Vector2(size, size);
                    if (added is CapsuleCollider2D capsule) capsule.size = new Vector2(size, size);
                    if (added is CircleCollider2D circle) circle.radius = size / 2;
                }
            }
        }

        // The prefab at a Resources path as the game's assets hold it.
        internal static void PrefabArt(string path, params string[] parts) {
            EngineHost.RegisterPrefab(path, p => Art(p, parts));
        }
    }
}
