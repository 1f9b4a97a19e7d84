using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using Assets.game;
using Assets.game.manager;
using Assets.platform;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
    /// <summary>
    /// The boot, saves and achievements on the stand-ins. Each launch is one run of the game: a
    /// fresh copy of the game assembly (its statics as at launch) whose "Start" scene holds the
    /// start component, as the host registers it; the copy is marked owned by the test's own call.
    /// </summary>
    public class StartTests {
        private sealed class Run {
            public readonly Assembly game;

            public Run(Assembly game) {
                this.game = game;
            }

            public object Get(string type, string member) {
                Type t = game.GetType(type, true);
                const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
                PropertyInfo property = t.GetProperty(member, flags);
                return property != null ? property.GetValue(null) : t.GetField(member, flags).GetValue(null);
            }

            public object Call(string type, string method, params object[] args) {
                return game.GetType(type, true).GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            }

            public bool isInit => (bool) Get("Assets.preloader.AppStart", "isInit");

            public IEnumerable achievements => (IEnumerable) Get("Assets.game.manager.AchievementManager", "achievements");

            public object Achievement(string id) {
                foreach (object a in achievements) {
                    if ((string) a.GetType().GetProperty("achievementId").GetValue(a) == id) return a;
                }
                return null;
            }

            public bool Completed(string id) {
                object a = Achievement(id);
                return (bool) a.GetType().GetProperty("completed").GetValue(a);
            }
        }

        // The shared machine of dir, the copy marked owned.
        private static void Machine(string dir) {
            TestGame.Machine(dir);
            SteamStandIn.SetOwned(true);
        }

        /// <summary>
        /// The yes/no window's prefab holds these named elements in the game's assets.
        /// </summary>
        private static void ModalWindowArt() {
            EngineHost.RegisterPrefab("prefab/window/modal/ModalWindow", prefab => {
                foreach (string name in new[] {"_Text", "_TextYes", "_TextNo"}) new GameObject(name, typeof(Text)).transform.SetParent(prefab.transform);
                foreach (string name in new[] {"_Yes", "_No"}) new GameObject(name, typeof(Button)).transform.SetParent(prefab.transform);
                foreach (string name in new[] {"_JoystickYes", "_JoystickNo"}) new GameObject(name).transform.SetParent(prefab.transform);
            });
        }

        /// <summary>
        /// Loads "Start" holding the start component of a fresh copy of the game.
        /// </summary>
        private static Run LoadStart() {
            var run = new Run(new AssemblyLoadContext(null, true).LoadFromAssemblyPath(typeof(SaveManager).Assembly.Location));
            Type preloader = run.game.GetType("Assets.preloader.Preloader", true);
            EngineHost.RegisterScene("Start", () => new GameObject("Preloader").AddComponent(preloader));
            SceneManager.LoadScene("Start");
            return run;
        }

        /// <summary>
        /// Loads "Start" holding the start component of a fresh copy of the game and runs frames
        /// until the boot is done.
        /// </summary>
        private static Run Launch(string dir) {
            Machine(dir);
            ModalWindowArt();
            var run = LoadStart();
            for (int i = 0; i < 100 && !run.isInit; i++) EngineHost.RunFrames(1);
            Assert.Empty(EngineHost.exceptions);
            Assert.True(run.isInit);
            return run;
        }

        private static void WriteCloud(string file, byte[] data) {
            Assert.True(SteamRemoteStorage.FileWrite(file, data, data.Length));
        }

        private static byte[] ReadCloud(string file) {
            return File.ReadAllBytes(Path.Combine(SteamStandIn.RemoteStorageFolder, file));
        }

        private static void CloudSave(string json) {
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            WriteCloud("SAVE_SIZE", BitConverter.GetBytes(bytes.Length));
            WriteCloud("SAVE_0", bytes);
        }

        private static void LocalSave(string json) {
            PlayerPrefs.SetString("SAVE", json);
        }

        [Fact]
        public void ACopyNotBoughtThroughSteamQuitsAtThePlatform() {
            TestGame.Machine(TestGame.NewDir());
            SteamStandIn.SetOwned(false);
            var run = LoadStart();

            Assert.True(EngineHost.RunUntilQuit(100));
            Assert.Equal("steam error", Assert.Single(EngineHost.exceptions).Message);
            Assert.False(run.isInit);
        }

        [Fact]
        public void BootBehindTheCheckInitialisesTheGame() {
            string dir = TestGame.NewDir();
            Machine(dir);
            SteamUserStats.SetAchievement(AchievementID.KILL_BOSS2);
            PlayerPrefs.SetInt("MAX_DIFFICULTY", 1);
            WriteCloud("SAVE_MAX_DIFFICULTY", BitConverter.GetBytes(3));
            PlayerPrefs.SetString("LOCALE", "ru");
            PlayerPrefs.SetInt("SHOW_DAMAGE", 0);

            Run run = Launch(dir);

            // Achievement states come from Steam.
            Assert.True(run.Completed(AchievementID.KILL_BOSS2));
            Assert.False(run.Completed(AchievementID.KILL_BOSS3));
            // The higher difficulty wins on both sides.
            Assert.Equal(3, PlayerPrefs.GetInt("MAX_DIFFICULTY"));
            Assert.Equal(3, BitConverter.ToInt32(ReadCloud("SAVE_MAX_DIFFICULTY"), 0));
            // Data loaded.
            Assert.NotNull(run.Get("Assets.game.description.DataRepo", "characterCollection"));
            Assert.NotNull(run.Get("Assets.game.GameGlobal", "data"));
            // Languages registered and the saved one set.
            Assert.Equal("ru", run.Get("Assets.game.common.locale.Locale", "currentLanguageCode"));
            // Physics layer pairs as AppStart sets them.
            Assert.False(Physics2D.GetIgnoreLayerCollision(Layers.ALLY_BULLET, Layers.ENEMY_COLLIDER));
            Assert.False(Physics2D.GetIgnoreLayerCollision(Layers.WALL_WALKER, Layers.WALL_COLLIDER));
            Assert.True(Physics2D.GetIgnoreLayerCollision(Layers.ALLY_BULLET, Layers.ALLY_COLLIDER));
            Assert.True(Physics2D.GetIgnoreLayerCollision(Layers.BULLET, Layers.BULLET));
            // Settings and input bindings loaded.
            Assert.False((bool) run.Get("Assets.game.GameSettings", "showDamage"));
            object use = run.Call("Assets.game.manager.inputManager.InputManager", "GetKeySettings", "use");
            Assert.Equal(KeyCode.E, (KeyCode) use.GetType().GetProperty("keyCode").GetValue(use));
            // Nothing to resolve between saves.
            Assert.Equal(0, (int) run.Get("Assets.game.manager.ModalWindowsManager", "winCount"));
        }

        [Fact]
        public void SaveWritesTheLocalSaveAndTheCloudFiles() {
            Machine(TestGame.NewDir());
            CurrentPlatform.Create("steam");
            CurrentPlatform.platform.Init();

            const string json = "{\"ts\":5,\"name\":\"é\"}";
            SaveManager.Save(json);

            Assert.Equal(json, PlayerPrefs.GetString("SAVE"));
            byte[] data = ReadCloud("SAVE_0");
            Assert.Equal(json, Encoding.UTF8.GetString(data));
            Assert.Equal(data.Length, BitConverter.ToInt32(ReadCloud("SAVE_SIZE"), 0));
            CurrentPlatform.platform.UnInit();
        }

        private static Button WindowButton(string name) {
            foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>()) {
                if (button.name == name && button.gameObject.activeInHierarchy) return button;
            }
            return null;
        }

        [Theory]
        [InlineData("_Yes")]
        [InlineData("_No")]
        public void SavesOfDifferentTimeAskWhichOneWins(string answer) {
            string dir = TestGame.NewDir();
            Machine(dir);
            const string local = "{\"ts\":1,\"side\":\"local\"}";
            const string cloud = "{\"ts\":2,\"side\":\"cloud\"}";
            LocalSave(local);
            CloudSave(cloud);

            Run run = Launch(dir);

            Assert.Equal(1, (int) run.Get("Assets.game.manager.ModalWindowsManager", "winCount"));
            // The window shows after 0.2 s.
            EngineHost.RunFrames(TestGame.Frames(0.3f));
            WindowButton(answer).onClick.Invoke();

            string winner = answer == "_Yes" ? cloud : local;
            Assert.Equal(winner, PlayerPrefs.GetString("SAVE"));
            Assert.Equal(winner, Encoding.UTF8.GetString(ReadCloud("SAVE_0")));
        }

        [Fact]
        public void OnlyACloudSaveIsCopiedToLocal() {
            string dir = TestGame.NewDir();
            Machine(dir);
            const string cloud = "{\"ts\":7}";
            CloudSave(cloud);

            Run run = Launch(dir);

            Assert.Equal(0, (int) run.Get("Assets.game.manager.ModalWindowsManager", "winCount"));
            Assert.Equal(cloud, PlayerPrefs.GetString("SAVE"));
        }

        [Fact]
        public void AMetAchievementCompletesOnceIsReportedAndKeptAcrossRuns() {
            string dir = TestGame.NewDir();
            Run run = Launch(dir);
            int completions = 0;
            string complete = (string) run.Get("Assets.game.GEventCaterories", "COMPLETE_ACHIEVEMENT");
            run.Call("Assets.game.GEvent", "Attach", complete, (Action<object>) (o => completions++), null);
            int stored = 0;
            Callback<UserAchievementStored_t> onStored = Callback<UserAchievementStored_t>.Create(p => {
                if (p.m_rgchAchievementName == AchievementID.ROBOT_EAT_PISTOL) stored++;
            });

            // The robot eats the pistol twice.
            run.Call("Assets.game.GEvent", "Call", AchievementID.ROBOT_EAT_PISTOL, "colt1911");
            run.Call("Assets.game.GEvent", "Call", AchievementID.ROBOT_EAT_PISTOL, "colt1911");
            // Decor destroyed three times: progress only.
            string decor = (string) run.Get("Assets.game.GEventCaterories", "DESTROY_DECOR");
            for (int i = 0; i < 3; i++) run.Call("Assets.game.GEvent", "Call", decor, null);
            // Progress is written to settings on a worker thread, then on the next frame.
            for (int i = 0; i < 100 && !PlayerPrefs.GetString("ACHIEVEMENT_" + AchievementID.DESTROY_DECOR, "").Contains("3"); i++) {
                System.Threading.Thread.Sleep(10);
                EngineHost.RunFrames(1);
            }
            onStored.Unregister();

            Assert.Equal(1, completions);
            Assert.Equal(1, stored);
            bool achieved;
            SteamUserStats.GetAchievement(AchievementID.ROBOT_EAT_PISTOL, out achieved);
            Assert.True(achieved);
            Assert.Null(run.Achievement(AchievementID.ROBOT_EAT_PISTOL));
            Assert.Contains("true", PlayerPrefs.GetString("ACHIEVEMENT_" + AchievementID.ROBOT_EAT_PISTOL));

            // Next run: the progress is read back from settings.
            Run next = Launch(dir);
            object destroyDecor = next.Achievement(AchievementID.DESTROY_DECOR);
            var state = (IDictionary) destroyDecor.GetType().GetMethod("Serialize").Invoke(destroyDecor, null);
            Assert.Equal(3, state["counter"]);
        }
    }
}
