using System.Linq;
using Assets.game;
using Assets.game.common.locale;
using Assets.game.component.input;
using Assets.game.manager;
using Assets.game.section._base;
using Assets.game.section.endGame;
using Assets.game.section.gameplay;
using Assets.game.section.perks;
using Assets.game.section.start;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests {
    /// <summary>
    /// Runs of the program as the player makes them: from the Start scene through the menus and
    /// the sections they switch to, with no script error on the way.
    /// </summary>
    public class RunTests {
        private static void Run(float seconds) {
            EngineHost.RunFrames(Frames(seconds));
        }

        // Logo, video and disclaimer of a first launch, then the menu.
        private static void ToTheMenu() {
            Run(5.5f);
            Press(KeyCode.Space);
            Run(8.5f);
            Assert.IsType<StartSection>(SectionBase.current);
        }

        // Plays the level the gameplay section built: its speech skipped, into each main room,
        // its monsters killed, then, where a champion comes once the rooms are clear, the
        // champion, then through the exit or the hub portal with the use key (and the speech the
        // hub opens with skipped).
        private static void PlayLevel(bool toHub = false) {
            SkipSpeech();
            var map = Level();
            var player = CharacterManager.GetView(Player.character);
            void KillEnemies() {
                foreach (var monster in CharacterManager.collection.Where(v => v.character.layer == Layers.ENEMY_COLLIDER).ToList()) {
                    monster.character.subCharacter.health.Kill();
                }
            }
            foreach (var room in map.rooms.Where(r => r.main)) {
                player.SetPosition(Middle(room));
                Run(3.2f);
                KillEnemies();
            }
            Run(3.5f);
            for (int i = 0; i < 15 && map.portalObj == null; i++) {
                Run(1f);
                KillEnemies();
            }
            StepOn(player, toHub ? map.portalHubObj : map.portalObj);
            Press(KeyCode.E);
            Run(2f);
            SkipSpeech();
        }

        // The player clicks the first perk offered and waits for the pick to play out.
        private static void PickPerk() {
            Run(0.6f);
            Object.FindObjectsOfType<MouseClickEvents>().First().OnPointerClick(new PointerEventData(EventSystem.current));
            Run(2.5f);
        }

        [Fact]
        public void NewGameFromAFirstLaunchPlaysTheComicLevelsPerksSaveAndEndingBackToTheMenu() {
            if (Launch.Fresh(this)) return;
            Play(NewDir());
            ToTheMenu();

            Click("_ButtonNewGame");
            Run(0.5f);
            Click("_ButtonImage");
            Run(0.5f);
            for (int i = 0; i < 10; i++) Press(KeyCode.Space);
            Run(2f);
            Assert.IsType<GamePlaySection>(SectionBase.current);

            // Level, perks (saved for free), level, perks and the save dialog, the last level.
            PlayLevel();
            Assert.IsType<PerksSection>(SectionBase.current);
            PickPerk();
            Assert.Equal(1, Player.progress);
            Assert.Equal(0, SaveManager.usedSavesCount);
            Assert.True(SaveManager.SaveExist());
            PlayLevel();
            PickPerk();
            Click("_ButtonYes");
            Assert.Equal(1, SaveManager.usedSavesCount);
            Run(2f);
            Assert.Equal(2, Player.progress);
            Assert.Equal(2, Player.character.perks.Count);
            PlayLevel();

            // The ending comic and the credits, then the menu.
            Assert.IsType<EndGameSection>(SectionBase.current);
            for (int i = 0; i < 6; i++) Press(KeyCode.Space);
            Run(1f);
            Press(KeyCode.Space);
            Run(1f);
            Assert.IsType<StartSection>(SectionBase.current);
            Assert.Equal(1, Player.maxGameDifficulty);
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void OptionsFromTheMenuOpenEachScreenAndTheGamepadChangesTheLanguage() {
            if (Launch.Fresh(this)) return;
            Play(NewDir());
            ToTheMenu();

            Click("_Option");
            Run(0.2f);
            foreach (var screen in new[] { "_Video", "_Audio", "_Control" }) {
                Click(screen);
                Run(0.5f);
                Press(KeyCode.Escape);
                Run(0.5f);
            }

            // With a gamepad the player moves to the language row and pushes the stick right.
            Click("_Gameplay");
            Run(0.5f);
            Press(KeyCode.JoystickButton8);
            EventSystem.current.SetSelectedGameObject(Object.FindObjectsOfType<Button>().Single(b => b.name == "_Lang").gameObject);
            EngineHost.SetAxis("Joystick Horizontal", 1);
            Run(0.1f);
            EngineHost.SetAxis("Joystick Horizontal", 0);
            Run(0.1f);
            Assert.NotEqual("en", Locale.currentLanguageCode);
            Assert.Equal(Locale.currentLanguageCode, GameSettings.locale);

            // The gamepad's cancel leaves the screen, then the options.
            Press(KeyCode.JoystickButton1);
            Run(0.5f);
            Press(KeyCode.JoystickButton1);
            Run(0.5f);
            Assert.True(Object.FindObjectsOfType<Button>().Single(b => b.name == "_ButtonNewGame").isActiveAndEnabled);
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void PauseOptionsStopTheLevelAndTheirExitSwitchesToTheMenu() {
            if (Launch.Fresh(this)) return;
            BootWorld();
            Player.CreateNewGame(0);
            EnterLevel(out _);

            Press(KeyCode.Escape);
            Assert.Equal(0, Time.timeScale);
            Click("_Video");
            Run(0.5f);
            Press(KeyCode.Escape);
            Run(0.5f);
            Click("_Exit");
            Run(0.5f);
            Click("_Yes");
            Assert.Equal(1, Time.timeScale);
            ToTheMenu();
            Assert.True(Object.FindObjectsOfType<Button>().Single(b => b.name == "_ButtonNewGame").isActiveAndEnabled);
            Assert.Empty(EngineHost.exceptions);
        }

        // A launch that leaves a save of a run at difficulty 1 before that level.
        private void SaveARun(string dir, int progress) {
            Boot(dir);
            Player.CreateNewGame(1);
            Player.progress = progress;
            Player.Save(false);
        }

        // The next launch: the menu offers to continue, and continuing plays the saved level.
        private void ContinueTheRun(string dir) {
            Play(dir);
            ToTheMenu();
            Click("_Resume");
            Run(2f);
            Assert.IsType<GamePlaySection>(SectionBase.current);
            Assert.Equal(1, Player.gameDifficulty);
            Assert.Equal(1, Player.progress);
            Assert.Equal(1, SaveManager.usedSavesCount);
            Assert.NotNull(CharacterManager.GetView(Player.character));
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void ContinueOnTheNextLaunchPlaysTheSavedRun() {
            var dir = NewDir();
            Launch.Run(this, nameof(SaveARun), dir, 1);
            Launch.Run(this, nameof(ContinueTheRun), dir);
        }

        // The next launch continues the run; the monsters of its level kill the player, the
        // game-over screen shows, and a key loads the save at the same level.
        private void DieAndLoadTheSave(string dir) {
            Play(dir);
            ToTheMenu();
            Click("_Resume");
            Run(2f);
            SkipSpeech();
            var player = CharacterManager.GetView(Player.character);
            player.SetPosition(Middle(Level().rooms.First(r => r.main && r.lockedAfterEnter)));
            // The monsters hit at their fire rate, which TimeValue counts in real time.
            for (int i = 0; i < 300 && !Player.character.subCharacter.health.died; i++) Run(1f);
            Assert.True(Player.character.subCharacter.health.died);
            Run(2.5f);
            Assert.True(GameObject.Find("GameOver").activeInHierarchy);
            Press(KeyCode.Space);
            Run(2f);
            Assert.Null(GameObject.Find("GameOver"));
            Assert.Equal(0, Player.progress);
            Assert.False(Player.character.subCharacter.health.died);
            Assert.NotNull(CharacterManager.GetView(Player.character));
            Assert.Empty(EngineHost.exceptions);
        }

        [Fact]
        public void DeathInALevelShowsTheGameOverAndAKeyLoadsTheSave() {
            var dir = NewDir();
            Launch.Run(this, nameof(SaveARun), dir, 0);
            Launch.Run(this, nameof(DieAndLoadTheSave), dir);
        }

        [Fact]
        public void TheHubSellsAnElixirAndAGambleAndItsPortalLeadsToThePerks() {
            if (Launch.Fresh(this)) return;
            BootWorld();
            Player.CreateNewGame(0);
            EnterLevel(out _);
            Player.hub.ModifySoulsCount(400);
            var piece = Level().rooms[0].roomGroup.GetComponentsInChildren<Transform>().Last().gameObject;
            PlayLevel(true);
            // The level is dropped, to its last piece, before the hub's is built.
            Assert.True(piece == null);
            Assert.StartsWith("hub", Level().rooms.Single().roomData.id);
            var player = CharacterManager.GetView(Player.character);
            int souls = Player.hub.soulStones;

            // At the gambler, at the first elixir, then through the portal.
            player.SetPosition(new Vector2(6.241f, -4.447f));
            Run(0.3f);
            Press(KeyCode.E);
            Assert.Equal(souls - 300, Player.hub.soulStones);
            player.SetPosition(new Vector2(2.602f, -2.065f));
            Run(0.3f);
            Press(KeyCode.E);
            Assert.True(Player.hub.soulStones < souls - 300);
            Assert.False(Player.hub.currentElixir.elixirData.noUse);
            Run(1.5f);
            player.SetPosition(new Vector2(3.332f, -5.877f));
            Run(0.1f);
            Press(KeyCode.E);
            Run(2f);
            Assert.IsType<PerksSection>(SectionBase.current);
            Assert.Equal(1, Player.progress);
            Assert.Empty(EngineHost.exceptions);
        }
    }
}
