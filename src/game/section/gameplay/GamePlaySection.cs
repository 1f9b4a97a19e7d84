/*
 * Runs a level or the hub. It generates and draws the map, spawns the player character and its
 * helpers, and reacts to death and to map completion. Init subscribes to the restart event and
 * calls Create, which starts the global audio and the first map. MapStartCoroutine builds
 * everything, and Clean tears it down so a new map can start inside the same section. Death,
 * restart and completion each end in Clean followed by a new map, the hub, or a switch to another
 * section.
 */
using Assets.game.audio;
using Assets.game.character;
using Assets.game.character.controller.player;
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.common.ui;
using Assets.game.component.text;
using Assets.game.description;
using Assets.game.description.generation.map;
using Assets.game.description.progress;
using Assets.game.future;
using Assets.game.hub;
using Assets.game.map;
using Assets.game.map.layer;
using Assets.game.manager;
using Assets.game.section._base;
using Assets.game.section.gameplay.ui;
using Assets.game.skills;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;

namespace Assets.game.section.gameplay
{
    /// <summary>
    /// Заварушка
    /// </summary>
    public class GamePlaySection : SectionBase
    {
        /// <summary>
        /// Every view and helper below is created by MapStartCoroutine, except hubView, which only
        /// HubStart creates. Clean releases them all and nulls several of them.
        /// </summary>
        GamePlayUIRoot uiRoot;
        CameraController cameraController;
        Map map;
        CharacterView mainCharacterView;
        Cheat cheatConsole;
        PlayerOnMap playerOnMap;
        ArrowsPointer arrowsPointer;
        PortalArrowsPointer portalArrowsPointer;
        OutOfMapResolver outOfMapResolver;
        SpeechUI speech;
        HubView hubView;


        public GamePlaySection() : base()
        {

        }

        public override void Init()
        {
            SectionSwitcher.Switch(Section.GamePlay);

            // Entering gameplay with no loaded game starts a new one at difficulty 0.
            if (Player.character == null)
                Player.CreateNewGame(0);

            GEvent.Attach(GEventCaterories.RESTART_GAME, OnRestartGame);

            Create();
        }

        void OnRestartGame(object o)
        {
            // The current map is torn down first. With a save, the game resumes from it; otherwise
            // the player is reset and sent back to the start screen.
            Clean();

            if (SaveManager.SaveExist())
            {
                Player.Load();
                MapStart();
            }
            else
            {
                Player.CleanPlayer();
                SectionSwitcher.Switch(Section.Start, true);
            }
        }

        void Create()
        {
            GlobalAudioPlayer.Create();
            LockRoomManager.Attach();
            MapStart();
        }

        private void OnMapDefeat(Assets.game.character.model.SubCharacter subCharacter, string dType)
        {
            // The defeated sub-character and damage type are ignored; the handler only starts the
            // game-over sequence.
            FutureUtils.Coroutine(() => CreateDefeatUI()).Run();
        }

        IEnumerator<IFuture> CreateDefeatUI()
        {
            // The volume of channel 0 is read before the two-second pause, muted when the pause
            // ends, and restored after the game-over screen is gone.
            float fromVolume = AudioPlayer.GetVolume(0);
            yield return FutureUtils.Wait(2).Run();
            AudioPlayer.SetVolume(0, 0);

            GameOverUI gameOver = new GameOverUI(Assets.game.common.CurrentCanvas.CanvasRect());
            gameOver.Create();
            gameOver.Appear();
            // GameOverUI drops itself on any key, and this wait is tied to that UI.
            yield return new DroppableItemFuture(gameOver).Run();
            AudioPlayer.SetVolume(0, fromVolume);

            // Same branch as OnRestartGame: resume from the save if one exists, otherwise reset
            // the player and return to the start screen.
            Clean();
            if (SaveManager.SaveExist())
            {
                Player.Load();
                MapStart();
            }
            else
            {
                Player.CleanPlayer();
                SectionSwitcher.Switch(Section.Start, true);
            }
        }

        void OnMapVictory(Map m)
        {
            AchievementManager.Check();

            Player.hub.Serialize();

            // A map flagged enterHub leads to the hub, which is built from the level keyed "1000".
            if (m.enterHub)
            {
                Clean();
                HubStart();
            }
            else
            {
                // Progress data is keyed by difficulty and level as strings. For example,
                // difficulty 0 with progress 3 reads progress["0"].levels["3"].
                LevelProgressData pdata = DataRepo.progress[Player.gameDifficulty.ToString()].levels[Player.progress.ToString()];
                if (pdata.last == false)
                {
                    

                    // A level that is not the last one moves progress on by one and goes to the
                    // Perks section.
                    Player.progress++;
                    SectionSwitcher.Switch(Section.Perks, true);
                }
                else
                {
                    // On the last level the current difficulty is stored in prevGameDifficulty,
                    // which EndGameSection uses to pick the ending. The difficulty is raised only
                    // when nextDifficulty is higher: from 1 with a nextDifficulty of 2 it becomes
                    // 2, while a nextDifficulty of 1 or less leaves it at 1.
                    int nextDifficulty = DataRepo.progress[Player.gameDifficulty.ToString()].nextDifficulty;

                    Player.prevGameDifficulty = Player.gameDifficulty;
                    if (Player.gameDifficulty < nextDifficulty)
                        Player.gameDifficulty = nextDifficulty;

                    SaveManager.SyncMaxDifficulty(nextDifficulty);

                    SectionSwitcher.Switch(Section.EndGame, true);
                }
            }
        }

        void Clean()
        {
            // With no character nothing was built, so there is nothing to tear down.
            if (Player.character == null)
                return;

            // hubView exists only after HubStart, hence the null check. The other helpers are
            // dropped as if MapStartCoroutine had already created them.
            if (hubView != null)
                hubView.Drop();
            hubView = null;

            arrowsPointer.Drop();
            portalArrowsPointer.Drop();
            outOfMapResolver.Drop();

            AchievementManager.Detach();
            GameSettings.SetAmbientLight(0, 0, 0);
            
            playerOnMap.Drop();

            GlobalRandomMusicPlayer.Stop();
            SkillStatesService.Detach();
            uiRoot.Drop();
            cameraController.Drop();
            CursorHelper.Clear();
            // Removing the handler here keeps it from being added twice when MapStartCoroutine
            // runs again for the next map.
            Player.character.onDeath -= OnMapDefeat;

            AmmoManager.Clear();
            CooldownManager.Clear();
            DroppableObjectManager.Clear();
            DropManager.Clear();
            CharacterManager.Clear();
            SurfaceSoundSourceManager.Clear();
            
            map.Drop();
            
            cameraController = null;
            uiRoot = null;
            map = null;
            mainCharacterView = null;
        }

        void MapStart()
        {
            // Both values are turned into strings because the progress data is looked up by string
            // keys.
            string passCount = Player.gameDifficulty.ToString();
            string levelId = Player.progress.ToString();
            FutureUtils.Coroutine<string, string>(MapStartCoroutine, passCount, levelId).Run();
            // Music starts right away, while the map coroutine is still loading.
            GlobalRandomMusicPlayer.Start();
        }

        void HubStart()
        {
            string passCount = Player.gameDifficulty.ToString();
            // "1000" is the level key the hub's progress data is read from, under the current
            // difficulty.
            string levelId = "1000";
            // hubView needs the map and the character view, which exist only after the coroutine
            // has finished, so it is built in the completion listener.
            FutureUtils.Coroutine<string, string>(MapStartCoroutine, passCount, levelId).Run().AddListener(f =>
            {
                hubView = new HubView(Player.hub, mainCharacterView, map);
            });
            GlobalRandomMusicPlayer.StartHub();
        }

        IEnumerator<IFuture> MapStartCoroutine(string passCount, string levelId)
        {
            AchievementManager.Attach();

            // The level's progress data names a generator and a map, and those two names select
            // the generation data.
            LevelProgressData pData = DataRepo.progress[passCount].levels[levelId];
            GenerationMapData mapData = DataRepo.generationCollection[pData.generator].maps[pData.map];

            // The loading splash stays on screen until the last line of this coroutine drops it.
            LoadingUI loadingSplah = new LoadingUI(Assets.game.common.CurrentCanvas.CanvasRect());
            loadingSplah.SetMapId(Player.progress.ToString());
            loadingSplah.Create();

            cameraController = new CameraController(mapData.camera);
            
            // The coroutine yields for 0.1 seconds after the splash and camera are set up, before
            // generating the map.
            yield return FutureUtils.Wait(0.1f).Run();


            Assets.game.map.generator.Generator gen = new Assets.game.map.generator.Generator(mapData, pData.difficulty);

            // Логика буста
            int oldHitDice = Player.character.additionHitDice;
            // The map's bonus values replace the character's previous ones rather than adding to
            // them. The old values are kept to work out the differences healed and shown later.
            int oldBaseDamage = Player.character.additionBaseDamage;
            Player.character.additionBaseDamage = mapData.addBaseDamage;
            Player.character.additionHitDice = mapData.addHitDice;
            // Each sub-character is healed by the change in hit dice. Going from 2 to 5 heals 3,
            // while a map with a lower value passes a negative amount unchanged.
            foreach (var sub in Player.character.subCharacters.collection)
            {
                sub.health.Heal(mapData.addHitDice - oldHitDice);
            }

            map = gen.Generate();

            loadingSplah.SetCount(map.rooms.Count);

            // Completing the map calls OnMapVictory.
            map.onMapComplete += OnMapVictory;

            yield return FutureUtils.Coroutine(map.Draw).Run();
            // The character view is added only after the map has finished drawing. The pointers,
            // resolver, controller and camera below all take this view.
            mainCharacterView = CharacterManager.Add(Player.character);
            arrowsPointer = new ArrowsPointer(mainCharacterView);
            portalArrowsPointer = new PortalArrowsPointer(mainCharacterView, map);
            outOfMapResolver = new OutOfMapResolver(map, mainCharacterView);





            var controller = new PlayerController(mainCharacterView);
            playerOnMap = new PlayerOnMap(mainCharacterView, map);
            mainCharacterView.controller = controller;
            DropManager.Init(mainCharacterView.character);
            SkillStatesService.Attach();
            // Each start-point layer in the first room moves the character and clears the nav mesh
            // at that point. If there are several, the last one decides the final position.
            foreach (StartPointLayer layer in map.rooms[0].FindLayers<StartPointLayer>())
            {
                Vector3 startPoint = new Vector3(layer.startPointX, layer.startPointY);
                mainCharacterView.SetPosition(startPoint);
                map.CleanUpNavMesh(startPoint);
            }

            cameraController.SetCharacter(mainCharacterView);
            // Paired with the removal in Clean.
            Player.character.onDeath += OnMapDefeat;
            Player.character.CallStartLevel();

            CursorHelper.Init(mainCharacterView);

            // The three ambient components are reset to zero in Clean.
            GameSettings.SetAmbientLight(mapData.addAmbient[0], mapData.addAmbient[1], mapData.addAmbient[2]);


            yield return FutureUtils.Wait(0.1f).Run();

            // A floating notice appears only on an increase. Base damage going from 1 to 3 shows
            // the localized text followed by 2, while a drop or no change shows nothing.
            int attackIncrease = mapData.addBaseDamage - oldBaseDamage;
            if (attackIncrease > 0)
            {
                FloatingTextUtil.Create(Locale.GetString("attack_increase_by") + " " + attackIncrease, Color.yellow, 100, 2, mainCharacterView.GetPosition());
            }

            int hitDiceIncrease = mapData.addHitDice - oldHitDice;
            if (hitDiceIncrease > 0)
            {
                // Raised by 0.15 so it sits above the attack notice.
                FloatingTextUtil.Create(Locale.GetString("health_increase_by") + " " + hitDiceIncrease, Color.yellow, 100, 2, mainCharacterView.GetPosition() + Vector2.up * 0.15f);
            }

            uiRoot = new GamePlayUIRoot(mainCharacterView, map);
            

            if (pData.speechData != null)
            {
                speech = new SpeechUI(pData.speechData, Assets.game.common.CurrentCanvas.CanvasRect());
                speech.Create();
                // When the speech closes, the field is cleared so that Drop does not drop it a
                // second time.
                speech.onDrop += (IDroppableItem item) =>
                {
                    mainCharacterView.controller.Control(false, "speech", 0.1f);
                    speech = null;
                };
            }

            loadingSplah.Drop();
        }

        void Update()
        {
            // Nothing happens without a character, or once its main sub-character has died.
            if (Player.character == null)
                return;

            if (Player.character.subCharacter.health.died)
                return;

            // Enter opens the console only when none is open and a cheat.666 file exists in the
            // _data folder next to the application's data path. Control is switched off with "any"
            // until the console drops, then switched back on.
            if (Input.GetKeyDown(KeyCode.Return) && cheatConsole == null && File.Exists(Application.dataPath + "/../_data/cheat.666"))
            {
                cheatConsole = new Cheat(GameObject.Find("HUD2"));
                mainCharacterView.controller.Control(false, "any");
                cheatConsole.onDrop += (IDroppableItem item) =>
                {
                    
                    cheatConsole = null;
                    mainCharacterView.controller.Control(true, "any");
                };
            }
        }

        public override void Drop()
        {
            // Any open overlays are closed first, then the restart handler is detached, and Clean
            // removes the map.
            if (cheatConsole != null)
                cheatConsole.Drop();

            if (speech != null)
                speech.Drop();

            GEvent.Detach(GEventCaterories.RESTART_GAME, OnRestartGame);
            GlobalAudioPlayer.Clean();
            LockRoomManager.Detach();
            Clean();
        }
    }
}
