/*
 * Runs the one-time startup sequence as a coroutine future that yields futures between steps. The
 * steps run in this order: set up engine settings, create the Steam platform and load
 * achievements, load the game data, build every data collection and the language list, set up the
 * 2D collision matrix, prepare settings and input, and settle save conflicts. Later steps depend
 * on earlier ones. The platform must exist before its achievement service and locale are read, and
 * data must load before collections are built. isInit turns true only when every step has
 * finished.
 */
using Assets.game;
using Assets.game.common;
using Assets.game.common.locale;
using Assets.game.common.ui;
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
using Assets.game.manager.inputManager;
using Assets.platform;
using Assets.preloader.future;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.common.future.coroutine;
using TalteRel.unityEngine;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.preloader {
	static internal class AppStart {
		public static bool isInit { get; private set; }

		public static void Start() {
			// On app quit, OnQuit uninitializes the platform, which for Steam shuts down the Steam
			// API.
			GEvent.Attach(GameLoop.EVENT_APP_QUIT, OnQuit, null);
			new CoroutineFuture(MainCoroutine).Run();
		}

		private static System.Collections.Generic.IEnumerator<IFuture> MainCoroutine() {
			Time.timeScale = 1f;

			// With auto simulation off, Unity no longer steps 2D physics by itself, so
			// Physics2D.Simulate must be called elsewhere for bodies to move.
			Physics2D.autoSimulation = false;

			string[] qNames = QualitySettings.names;
			for (int i = 0; i < qNames.Length; ++i) {
				// Takes the first quality level named "medium", ignoring case. If there is none,
				// the current level stays.
				if (qNames[i].ToLower() == "medium") {
					QualitySettings.SetQualityLevel(i, true);
					break;
				}
			}

			// Runs before the platform block so the achievement list exists when the achievement
			// service is initialized.
			AchievementManager.Init();
			// An id the factory does not know leaves platform null, and the block below is
			// skipped.
			CurrentPlatform.Create("steam");

			if (CurrentPlatform.platform != null) {
				// SteamPlatform.Init creates the achievement service and sets the locale, so it
				// must come before the next two lines. It throws when Steam cannot start.
				yield return CurrentPlatform.platform.Init();
				yield return CurrentPlatform.platform.achievementService.Init(AchievementManager.achievements);
				Locale.defaultLocale = CurrentPlatform.platform.locale;
			}

			SaveManager.SyncMaxDifficulty(Player.maxGameDifficulty);

			AchievementManager.AttachGlobal();

			// инициируем загрузку ресурсов

			LoadRepoPromise loadRepoFuture = new LoadRepoPromise();

			// Loads every data section, from repo.dat if present and from the per-file JSON list
			// otherwise.
			yield return loadRepoFuture.Run();


			// создаем коллекции
			GameGlobal.data = loadRepoFuture.data;

			// Each key names one section of the loaded data. Every collection is built from its
			// own section.
			DataRepo.spawnPointCollection = new SpawnPointDataCollection(GameGlobal.data["spawnpoints"]);
			DataRepo.characterCollection = new CharacterDataCollection(GameGlobal.data["characters"]);
			// The full maps and the single rooms share the RoomDataCollection type but read
			// different sections.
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

			// создаем языки по данным
			Locale.Init(GameGlobal.data["languages"]);
			// Each language entry supplies idx, name and icon. These fall back to 0 and empty
			// strings when missing.
			foreach (System.Collections.Generic.KeyValuePair<string, RawNode> child in GameGlobal.data["languages_list"].GetUnsortedCollection()) {
				Locale.AddLanguage(child.Key, child.Value.GetInt("idx", 0), child.Value.GetString("name", string.Empty), child.Value.GetString("icon", string.Empty));
			}
			// This runs after all languages are registered, so the saved locale can be found among
			// them.
			Locale.SetLocale(GameSettings.locale);

			// инициируем коллизии на всех слоях
			int[] allLayers = new int[19] {Layers.WALL_WALKER, Layers.ENEMY_COLLIDER, Layers.ENEMY_BULLET, Layers.ENEMY_BULLET_COLLIDER, Layers.ALLY_COLLIDER, Layers.ALLY_BULLET, Layers.ALLY_BULLET_COLLIDER, Layers.WALL_COLLIDER, Layers.BULLET_COLLIDER, Layers.BULLET, Layers.DROPPED_ITEM, Layers.CHEST, Layers.PEDESTAL, Layers.RICHOCHET_COLLIDER, Layers.BODY_ALLY_COLLIDER, Layers.BODY_ENEMY_COLLIDER, Layers.DROP_COLLIDER, Layers.SURFACE_WALKER, Layers.SURFACE};
			// Turns off collisions for all 19×19 ordered pairs of these layers, including each
			// layer with itself. Unity's matrix is symmetric, so every pair is set twice. Layers
			// not listed, such as DEFAULT, WHEEL, SHOP_GOODS and the portals, keep their project
			// settings.
			for (int i = 0; i < allLayers.Length; ++i) {
				for (int j = 0; j < allLayers.Length; ++j) {
					Physics2D.IgnoreLayerCollision(allLayers[i], allLayers[j]);
				}
			}

			// Only the pairs listed below collide again. For example, ALLY_BULLET hits
			// ENEMY_COLLIDER, while ALLY_BULLET against ALLY_COLLIDER stays ignored.
			Physics2D.IgnoreLayerCollision(Layers.DROP_COLLIDER, Layers.DROPPED_ITEM, false);
			Physics2D.IgnoreLayerCollision(Layers.DROP_COLLIDER, Layers.PEDESTAL, false);
			Physics2D.IgnoreLayerCollision(Layers.DROP_COLLIDER, Layers.CHEST, false);
			Physics2D.IgnoreLayerCollision(Layers.BODY_ENEMY_COLLIDER, Layers.BODY_ALLY_COLLIDER, false);
			// Bullets collide with the opposing side's bullet colliders and with the shared
			// BULLET_COLLIDER layer.
			Physics2D.IgnoreLayerCollision(Layers.ALLY_BULLET, Layers.ENEMY_BULLET_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.ALLY_BULLET, Layers.BULLET_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.ENEMY_BULLET, Layers.ALLY_BULLET_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.ENEMY_BULLET, Layers.BULLET_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.BULLET, Layers.BULLET_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.ALLY_BULLET, Layers.ENEMY_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.ENEMY_BULLET, Layers.ALLY_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.ENEMY_BULLET, Layers.RICHOCHET_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.BULLET, Layers.ENEMY_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.BULLET, Layers.ALLY_COLLIDER, false);
			// Walkers collide only with their own ground type: walls for WALL_WALKER and surfaces
			// for SURFACE_WALKER.
			Physics2D.IgnoreLayerCollision(Layers.WALL_WALKER, Layers.WALL_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.SURFACE_WALKER, Layers.SURFACE, false);
			Physics2D.IgnoreLayerCollision(Layers.ALLY_COLLIDER, Layers.ENEMY_COLLIDER, false);
			Physics2D.IgnoreLayerCollision(Layers.ALLY_COLLIDER, Layers.DROPPED_ITEM, false);
			Physics2D.IgnoreLayerCollision(Layers.ALLY_COLLIDER, Layers.CHEST, false);
			Physics2D.IgnoreLayerCollision(Layers.ALLY_COLLIDER, Layers.PEDESTAL, false);

			GameSettings.Init();

			ModalWindowsManager.SetInjectionSplash("prefab/window/modal/ModalWindowInjection");
			// Input is initialized before its saved state is loaded.
			InputManager.Init();
			InputManager.Load();

			long localTs;
			long remoteTs;

			SaveManager.GetSavesTimestamp(out localTs, out remoteTs);

			// Both saves exist and differ, so the player chooses. For example, local 100 and
			// remote 200 open the window. Yes copies remote over local, and No copies local to
			// remote.
			if (localTs != remoteTs && localTs > 0 && remoteTs > 0) {
				ModalWindow window = new ModalWindow("save_conflict", true, CurrentCanvas.CanvasRect());
				window.SetTextYes("use_remote_storage");
				window.SetTextNo("use_local_storage");
				window.Create();

				// The handlers are attached before the window is handed to the manager.
				window.onYes += o => SaveManager.CopyRemoteToLocal();
				window.onNo += o => SaveManager.CopyLocalToRemote();

				ModalWindowsManager.AddWindow(window);
			} else if (localTs == -1 && remoteTs > 0) {
				SaveManager.CopyRemoteToLocal();
			}

			isInit = true;
			
		}

		private static void OnQuit(object obj) {
			// The platform is null when its id was not known.
			if (CurrentPlatform.platform != null) {
				CurrentPlatform.platform.UnInit();
			}
		}
	}
}
