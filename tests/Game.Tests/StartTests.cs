using System;
using System.IO;
using System.Linq;
using System.Text;
using Assets.game;
using Assets.game.achievement._base;
using Assets.game.character.model;
using Assets.game.common.locale;
using Assets.game.description;
using Assets.game.manager;
using Assets.preloader;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
    /// <summary>
    /// The boot, saves and achievements on the stand-ins, each launch a run of its own (Launch);
    /// the copy is marked owned by the test's own call.
    /// </summary>
    public class StartTests {
        /// <summary>
        /// Loads "Start" holding the start component, as the host registers it, and runs frames
        /// until the boot is done.
        /// </summary>
        private static void Launch(string dir) {
            Boot(dir);
            Assert.Empty(EngineHost.exceptions);
        }

        private static AchievementBase Achievement(string id) {
            return AchievementManager.achievements.FirstOrDefault(a => a.achievementId == id);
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
            if (Game.Tests.Launch.Fresh(this)) return;
            Machine(NewDir());
            EngineHost.RegisterScene("Start", () => new GameObject("Preloader").AddComponent<Preloader>());
            SceneManager.LoadScene("Start");

            Assert.True(EngineHost.RunUntilQuit(100));
            Assert.Equal("steam error", Assert.Single(EngineHost.exceptions).Message);
            Assert.False(AppStart.isInit);
        }

        [Fact]
        public void BootBehindTheCheckInitialisesTheGame() {
            if (Game.Tests.Launch.Fresh(this)) return;
            string dir = NewDir();
            Machine(dir);
            SteamUserStats.SetAchievement(AchievementID.KILL_BOSS2);
            PlayerPrefs.SetInt("MAX_DIFFICULTY", 1);
            WriteCloud("SAVE_MAX_DIFFICULTY", BitConverter.GetBytes(3));
            PlayerPrefs.SetString("LOCALE", "ru");

            Launch(dir);

            // Achievement states come from Steam.
            Assert.True(Achievement(AchievementID.KILL_BOSS2).completed);
            Assert.False(Achievement(AchievementID.KILL_BOSS3).completed);
            // The higher difficulty wins on both sides.
            Assert.Equal(3, PlayerPrefs.GetInt("MAX_DIFFICULTY"));
            Assert.Equal(3, BitConverter.ToInt32(ReadCloud("SAVE_MAX_DIFFICULTY"), 0));
            // Languages registered and the saved one set.
            Assert.Equal("ru", Locale.currentLanguageCode);
            // Physics layer pairs as AppStart sets them.
            Assert.False(Physics2D.GetIgnoreLayerCollision(Layers.ALLY_BULLET, Layers.ENEMY_COLLIDER));
            Assert.True(Physics2D.GetIgnoreLayerCollision(Layers.ALLY_BULLET, Layers.ALLY_COLLIDER));
            // Nothing to resolve between saves.
            Assert.Equal(0, ModalWindowsManager.winCount);
        }

        [Fact]
        public void SaveWritesTheLocalSaveAndTheCloudFiles() {
            if (Game.Tests.Launch.Fresh(this)) return;
            Boot();

            const string json = "{\"ts\":5,\"name\":\"é\"}";
            SaveManager.Save(json);

            Assert.Equal(json, PlayerPrefs.GetString("SAVE"));
            byte[] data = ReadCloud("SAVE_0");
            Assert.Equal(json, Encoding.UTF8.GetString(data));
            Assert.Equal(data.Length, BitConverter.ToInt32(ReadCloud("SAVE_SIZE"), 0));
        }

        [Theory]
        [InlineData("_Yes")]
        [InlineData("_No")]
        public void SavesOfDifferentTimeAskWhichOneWins(string answer) {
            if (Game.Tests.Launch.Fresh(this, new object[] { answer })) return;
            string dir = NewDir();
            Machine(dir);
            const string local = "{\"ts\":1,\"side\":\"local\"}";
            const string cloud = "{\"ts\":2,\"side\":\"cloud\"}";
            LocalSave(local);
            CloudSave(cloud);

            Launch(dir);

            Assert.Equal(1, ModalWindowsManager.winCount);
            // The window shows after 0.2 s.
            EngineHost.RunFrames(Frames(0.3f));
            Click(answer);

            string winner = answer == "_Yes" ? cloud : local;
            Assert.Equal(winner, PlayerPrefs.GetString("SAVE"));
            Assert.Equal(winner, Encoding.UTF8.GetString(ReadCloud("SAVE_0")));
        }

        [Fact]
        public void OnlyACloudSaveIsCopiedToLocal() {
            if (Game.Tests.Launch.Fresh(this)) return;
            string dir = NewDir();
            Machine(dir);
            const string cloud = "{\"ts\":7}";
            CloudSave(cloud);

            Launch(dir);

            Assert.Equal(0, ModalWindowsManager.winCount);
            Assert.Equal(cloud, PlayerPrefs.GetString("SAVE"));
        }

        // A run in which a mask is lost, the robot eats the pistol twice and decor is destroyed three times.
        private void MeetAchievements(string dir) {
            Launch(dir);
            int completions = 0;
            GEvent.Attach(GEventCaterories.COMPLETE_ACHIEVEMENT, o => completions++);
            int stored = 0;
            Callback<UserAchievementStored_t> onStored = Callback<UserAchievementStored_t>.Create(p => {
                if (p.m_rgchAchievementName == AchievementID.ROBOT_EAT_PISTOL) stored++;
            });

            // A mask lost in a level on difficulty 0 fails the run without a lost mask.
            Player.CreateNewGame(0);
            AchievementManager.Attach();
            Player.character.subCharacters.AddItem(new SubCharacter(DataRepo.characterCollection["fat"]));
            Player.character.subCharacter.health.Injure(1000, "physical");
            GEvent.Call(AchievementID.ROBOT_EAT_PISTOL, "colt1911");
            GEvent.Call(AchievementID.ROBOT_EAT_PISTOL, "colt1911");
            // Decor destroyed three times: progress only.
            for (int i = 0; i < 3; i++) GEvent.Call(GEventCaterories.DESTROY_DECOR);
            // Progress is written to settings on a worker thread, then on a frame.
            for (int i = 0; i < 600 && !PlayerPrefs.GetString("ACHIEVEMENT_" + AchievementID.DESTROY_DECOR, "").Contains("3"); i++) {
                EngineHost.RunFrames(1);
            }
            onStored.Unregister();

            Assert.Equal(1, completions);
            Assert.Equal(1, stored);
            SteamUserStats.GetAchievement(AchievementID.ROBOT_EAT_PISTOL, out bool achieved);
            Assert.True(achieved);
            Assert.Null(Achievement(AchievementID.ROBOT_EAT_PISTOL));
            Assert.Contains("true", PlayerPrefs.GetString("ACHIEVEMENT_" + AchievementID.ROBOT_EAT_PISTOL));
        }

        // The next run reads the progress back from settings.
        private void ReadProgress(string dir) {
            Launch(dir);
            Assert.Equal(3, ((System.Collections.IDictionary) Achievement(AchievementID.DESTROY_DECOR).Serialize())["counter"]);
            // The saved failure holds until a new run on its difficulty enters its first level.
            var noMaskLost = Achievement(AchievementID.PASS_GAME_WITHOUT_MASK_LOSE_0);
            Assert.Equal(true, ((System.Collections.IDictionary) noMaskLost.Serialize())["fail"]);
            Player.CreateNewGame(0);
            AchievementManager.Attach();
            Player.character.CallStartLevel();
            Assert.Equal(false, ((System.Collections.IDictionary) noMaskLost.Serialize())["fail"]);
        }

        [Fact]
        public void AMetAchievementCompletesOnceIsReportedAndKeptAcrossRuns() {
            string dir = NewDir();
            Game.Tests.Launch.Run(this, nameof(MeetAchievements), dir);
            Game.Tests.Launch.Run(this, nameof(ReadProgress), dir);
        }
    }
}
