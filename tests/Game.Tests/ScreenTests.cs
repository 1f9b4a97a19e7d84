/*
 * Checks that settings and key bindings persist from one run to the next, and that the console and
 * inventory work inside a level. TestGame.Machine is called twice on the same directory, so the
 * second run reads whatever the first one stored. Input bindings are static, so each run loads its
 * own copy of the game assembly and reaches it through reflection. The console test creates a file
 * that turns the console on and deletes it again in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using Assets.game;
using Assets.game.items.floor;
using Assets.game.character.model;
using Assets.game.common.locale;
using Assets.game.description;
using Assets.game.items.floor._base;
using Assets.game.manager;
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

            // Only assignments follow, with no save call, so the next run's values show that the
            // setters themselves store the settings.
            GameSettings.musicVolume = 0.3f;
            GameSettings.showDamage = false;
            GameSettings.shakeScreen = false;

            // Next run: the settings are read back from the stored file, and Init keeps them.
            TestGame.Machine(dir);
            GameSettings.Init();
            Assert.Equal(0.3f, GameSettings.musicVolume);
            // Settings left untouched keep the defaults that Init wrote in the first run.
            Assert.Equal(1.0f, GameSettings.sfxVolume);
            Assert.False(GameSettings.showDamage);
            Assert.False(GameSettings.shakeScreen);
            Assert.True(GameSettings.floatingCamera);
        }

        // One run of the game's input settings: a fresh copy of the game assembly, so its static
        // bindings start empty as at launch, loaded as AppStart does.
        private static Type StartInputManager() {
            // A second, collectible context gives a separate copy of every type, with its own
            // statics, apart from the InputManager this test compiles against.
            var run = new AssemblyLoadContext("run", true);
            var game = run.LoadFromAssemblyPath(typeof(InputManager).Assembly.Location);
            // Looks the type up by name, because typeof(InputManager) is the compiled type and not
            // the copy's. Type.EmptyTypes picks the parameterless Load overload.
            var inputManager = game.GetType(typeof(InputManager).FullName);
            inputManager.GetMethod("Load", Type.EmptyTypes).Invoke(null, null);
            return inputManager;
        }

        private static KeyCode Binding(Type inputManager, string control) {
            // The copy's settings object is a different type from the compiled KeySettings, so
            // keyCode has to be read through reflection.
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
            // The value is built from the copy's own nested type, because the copy's
            // SetKeySettings would reject a compiled KeySettings when invoked.
            object f = Activator.CreateInstance(keySettings, KeyCode.F, "", 0);
            first.GetMethod("SetKeySettings").Invoke(null, new[] { InputManager.USE, f });
            first.GetMethod("Save").Invoke(null, null);

            TestGame.Machine(dir);
            var next = StartInputManager();
            Assert.Equal(KeyCode.F, Binding(next, InputManager.USE));
            // UP was not rebound, so it still has its default W; only the changed binding differs.
            Assert.Equal(KeyCode.W, Binding(next, InputManager.UP));
        }

        [Fact]
        public void TheConsoleOpensInALevelWithReturnAndAppliesWhatIsTyped() {
            if (Launch.Fresh(this)) return;
            // The console is there only while this file lies beside the data.
            string cheat = Path.Combine(TestGame.RepoRoot(), "_data", "cheat.666");
            // The file is empty because only its presence matters.
            File.WriteAllText(cheat, "");
            try {
                TestGame.BootWorld();
                Player.CreateNewGame(0);
                var map = TestGame.EnterLevel(out var player);
                int souls = Player.hub.soulStones;
                FloorObjBase dropped = null;
                // Keeps the last floor object announced to the minimap, which is how the pistol
                // drop is found.
                GEvent.Attach(GEventCaterories.ADD_FLOOROBJ_MINIMAP, o => dropped = (FloorObjBase) o);

                TypeInConsole("Greed500");
                Assert.Equal(souls + 500, Player.hub.soulStones);
                // Once the text is applied, the console field is hidden again.
                Assert.False(GameObject.Find("HUD2").transform.Find("Cheat").gameObject.activeSelf);

                // An item id drops that item by the player.
                TypeInConsole("pistol");
                Assert.Equal("pistol", Assert.IsType<WeaponFloorObj>(dropped).weapon.weaponData.id);
                // Checks the destination rather than the position, and it must lie within 0.2
                // units of the player.
                Assert.True(Vector2.Distance(dropped.destination, player.GetPosition()) < 0.2f);

                TypeInConsole("iddqd");
                Assert.NotNull(Player.character.effects.FindSameEffect("resist", "iddqd", "constant"));

                // In the room, once its monsters come, every one of them dies.
                player.SetPosition(TestGame.Middle(map.rooms.Single(r => r.roomData.id == "room_1")));
                EngineHost.RunFrames(TestGame.Frames(3.2f));
                // Takes a snapshot before the command, so the same monsters are checked after they
                // die.
                var monsters = CharacterManager.GetAllWithId("zombie").ToList();
                Assert.NotEmpty(monsters);
                TypeInConsole("killemall");
                Assert.All(monsters, m => Assert.True(m.character.subCharacter.health.died));
                Assert.Empty(EngineHost.exceptions);
            } finally {
                // Runs even when an assertion fails, so later launches do not get the console.
                File.Delete(cheat);
            }
        }

        [Fact]
        public void TheInventoryKeyOpensTheInventoryInALevelItsTabsShowWeaponMasksAndPerksAndEscapeClosesIt() {
            if (Launch.Fresh(this)) return;
            TestGame.BootWorld();
            Player.CreateNewGame(0);
            TestGame.EnterLevel(out _);
            // A second mask, as a pedestal gives it, and a perk, as the perk screen gives it.
            var mask = DataRepo.characterCollection["girl1"];
            Player.character.subCharacters.AddItem(new SubCharacter(mask));
            Player.character.AddAndApplyPerk(DataRepo.perkDataCollection["perk_regeneration"]);

            TestGame.Press(KeyCode.I);
            // A time scale of 0 stops the level while the inventory is open; 407 checks that it
            // returns to 1.
            Assert.Equal(0, Time.timeScale);
            // FindObjectsOfType returns only active objects, so null means the text is not shown.
            // SingleOrDefault throws if two shown texts share the name.
            Text Shown(string name) => UnityEngine.Object.FindObjectsOfType<Text>().SingleOrDefault(t => t.name == name);
            Assert.Equal(Locale.GetString(mask.textNameId), Shown("_MaskName").text);
            TestGame.Click("_ButtonWeapon");
            var pistol = DataRepo.weaponCollection["pistol"];
            Assert.Equal(Locale.GetString(pistol.textNameId), Shown("_WeaponName").text);
            // The shown DPS is the weapon's dps times the base damage with one decimal, for
            // example 2.5 × 2 gives "5.0".
            Assert.Contains((pistol.dps * Player.character.GetBaseDamage()).ToString("F1"), Shown("_WeaponDPS").text);
            TestGame.Click("_ButtonStore");
            Assert.Equal(Locale.GetString(DataRepo.perkDataCollection["perk_regeneration"].linkText), Shown("_PerkText").text);
            Assert.Null(Shown("_NoPerk"));

            TestGame.Press(KeyCode.Escape);
            Assert.Equal(1, Time.timeScale);
            Assert.Null(GameObject.Find("Inventory"));
            Assert.Empty(EngineHost.exceptions);
        }

        // Return opens the console; the text is typed and confirmed with Return, as the player does.
        private static void TypeInConsole(string text) {
            TestGame.Press(KeyCode.Return);
            // The console reads input only after 0.2 s.
            EngineHost.RunFrames(TestGame.Frames(0.3f));
            // The text is set directly on the console's InputField, in place of keystrokes.
            GameObject.Find("HUD2").transform.Find("Cheat").GetComponent<InputField>().text = text;
            TestGame.Press(KeyCode.Return);
            // Waits for the confirmed command to take effect before the caller asserts.
            EngineHost.RunFrames(TestGame.Frames(0.2f));
        }
    }
}
