using System;
using System.Runtime.Loader;
using Assets.game;
using Assets.game.items.floor;
using Assets.game.items.floor._base;
using Assets.game.manager.inputManager;
using Assets.game.section;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
    public class ScreenTests {
        [Fact]
        public void OptionsAreKeptAcrossRuns() {
            string dir = TestGame.NewDir();
            TestGame.Machine(dir);

            // First run: Init writes the defaults.
            GameSettings.Init();
            Assert.Equal(0.8f, GameSettings.musicVolume);
            Assert.True(GameSettings.showDamage);

            GameSettings.musicVolume = 0.3f;
            GameSettings.showDamage = false;
            GameSettings.shakeScreen = false;

            // Next run: the settings are read back from the stored file, and Init keeps them.
            TestGame.Machine(dir);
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
            string dir = TestGame.NewDir();
            TestGame.Machine(dir);

            var first = StartInputManager();
            Assert.Equal(KeyCode.E, Binding(first, InputManager.USE));
            var keySettings = first.GetNestedType("KeySettings");
            object f = Activator.CreateInstance(keySettings, KeyCode.F, "", 0);
            first.GetMethod("SetKeySettings").Invoke(null, new[] { InputManager.USE, f });
            first.GetMethod("Save").Invoke(null, null);

            TestGame.Machine(dir);
            var next = StartInputManager();
            Assert.Equal(KeyCode.F, Binding(next, InputManager.USE));
            Assert.Equal(KeyCode.W, Binding(next, InputManager.UP));
        }

        [Fact]
        public void ConsoleCodesTypedInTheHudAreApplied() {
            if (Launch.Fresh(this)) return;
            TestGame.BootArena();
            Player.CreateNewGame(0);
            TestGame.PlayerView();
            int souls = Player.hub.soulStones;
            var hud = new GameObject("HUD2");
            var field = new GameObject("Cheat").AddComponent<InputField>();
            field.transform.SetParent(hud.transform);
            FloorObjBase dropped = null;
            Action<object> onDrop = o => dropped = (FloorObjBase) o;
            GEvent.Attach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onDrop);

            TypeInConsole(hud, field, "Greed100");
            Assert.Equal(souls + 100, Player.hub.soulStones);
            Assert.False(field.gameObject.activeSelf);

            // An item id drops that item by the player.
            TypeInConsole(hud, field, "pistol");
            GEvent.Detach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, onDrop);
            Assert.Equal("pistol", Assert.IsType<WeaponFloorObj>(dropped).weapon.weaponData.id);
            Assert.True(Vector2.Distance(dropped.destination, Vector2.zero) < 0.2f);
            Assert.Empty(EngineHost.exceptions);
        }

        // Opens the console, types the text and confirms it with Return, as the player does.
        private static void TypeInConsole(GameObject hud, InputField field, string text) {
            new Cheat(hud);
            // The console reads input only after 0.2 s.
            EngineHost.RunFrames(TestGame.Frames(0.3f));
            field.text = text;
            EngineHost.SetKey(KeyCode.Return, true);
            EngineHost.RunFrames(1);
            EngineHost.SetKey(KeyCode.Return, false);
            EngineHost.RunFrames(TestGame.Frames(0.2f));
        }
    }
}
