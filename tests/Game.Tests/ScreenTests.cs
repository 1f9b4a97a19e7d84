using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Assets.game;
using Assets.game.description;
using Assets.game.description.elixir;
using Assets.game.description.items;
using Assets.game.hub.model;
using Assets.game.manager.inputManager;
using Assets.game.section;
using fastJSON;
using TalteRel.common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
    public class ScreenTests {
        private static string RepoRoot() {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "_data"))) dir = dir.Parent;
            return dir.FullName;
        }

        private static string NewPrefsDir() {
            return Path.Combine(Path.GetTempPath(), "screens-prefs-" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void OptionsAreKeptAcrossRuns() {
            EngineHost.Reset();
            string prefs = NewPrefsDir();
            EngineHost.SetPersistentDataPath(prefs);

            // First run: Init writes the defaults.
            GameSettings.Init();
            Assert.Equal(0.8f, GameSettings.musicVolume);
            Assert.True(GameSettings.showDamage);

            GameSettings.musicVolume = 0.3f;
            GameSettings.showDamage = false;
            GameSettings.shakeScreen = false;

            // Next run: the settings are read back from the stored file, and Init keeps them.
            EngineHost.SetPersistentDataPath(prefs);
            GameSettings.Init();
            Assert.Equal(0.3f, GameSettings.musicVolume);
            Assert.Equal(1.0f, GameSettings.sfxVolume);
            Assert.False(GameSettings.showDamage);
            Assert.False(GameSettings.shakeScreen);
            Assert.True(GameSettings.floatingCamera);
        }

        // One run of the game's input settings: a fresh copy of the game assembly, so its static
        // bindings start empty as at launch, loaded as AppStart does.
        private static Type StartInputManager() {
            var run = new AssemblyLoadContext("run", true);
            var game = run.LoadFromAssemblyPath(typeof(InputManager).Assembly.Location);
            var inputManager = game.GetType(typeof(InputManager).FullName);
            inputManager.GetMethod("Load", Type.EmptyTypes).Invoke(null, null);
            return inputManager;
        }

        private static KeyCode Binding(Type inputManager, string control) {
            object settings = inputManager.GetMethod("GetKeySettings").Invoke(null, new object[] { control });
            return (KeyCode)settings.GetType().GetProperty("keyCode").GetValue(settings);
        }

        [Fact]
        public void ReboundKeyIsKeptForTheNextRun() {
            EngineHost.Reset();
            EngineHost.SetDataPath(Path.Combine(RepoRoot(), "Assets"));
            string prefs = NewPrefsDir();
            EngineHost.SetPersistentDataPath(prefs);

            var first = StartInputManager();
            Assert.Equal(KeyCode.E, Binding(first, InputManager.USE));
            var keySettings = first.GetNestedType("KeySettings");
            object f = Activator.CreateInstance(keySettings, KeyCode.F, "", 0);
            first.GetMethod("SetKeySettings").Invoke(null, new[] { InputManager.USE, f });
            first.GetMethod("Save").Invoke(null, null);

            EngineHost.SetPersistentDataPath(prefs);
            var next = StartInputManager();
            Assert.Equal(KeyCode.F, Binding(next, InputManager.USE));
            Assert.Equal(KeyCode.W, Binding(next, InputManager.UP));
        }

        private static RawNode DataFile(string file) {
            return new RawNode(JSON.Instance.Parse(File.ReadAllText(Path.Combine(RepoRoot(), "_data", file))));
        }

        [Fact]
        public void ConsoleCodeTypedInTheHudIsApplied() {
            EngineHost.Reset();
            DataRepo.itemCollection = new ItemDataCollection(DataFile("items.json"));
            DataRepo.elixirDataCollection = new ElixirDataCollection(DataFile("elixir.json"));
            Player.hub = new Hub(null, true);
            int souls = Player.hub.soulStones;
            var hud = new GameObject("HUD2");
            var field = new GameObject("Cheat").AddComponent<InputField>();
            field.transform.SetParent(hud.transform);

            new Cheat(hud);
            // The console reads input only after 0.2 s.
            EngineHost.RunFrames((int)Math.Ceiling(0.3f / EngineHost.frameStep));
            field.text = "Greed100";
            EngineHost.SetKey(KeyCode.Return, true);
            EngineHost.RunFrames(1);
            EngineHost.SetKey(KeyCode.Return, false);

            Assert.Equal(souls + 100, Player.hub.soulStones);
            Assert.False(field.gameObject.activeSelf);
        }
    }
}
