using System;
using Assets.platform._base;
using Assets.platform.future;
using TalteRel.common.service.future;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using Steamworks;
using UnityEngine;
using Application = UnityEngine.Application;

namespace Assets.platform.steam {
	/// <summary>
	/// Starts the Steam client API, maps its UI language to a locale and pumps Steam callbacks
	/// every frame until dropped.
	/// </summary>
	public class SteamPlatform : DroppableItemBase, IPlatform {
		public IAchievementService achievementService { get; private set; }
		public IStorageService storage { get; private set; }

		public string locale { get; private set; }

		private LoopTransit loopTransit;

		public bool initialized { get; private set; }

		public TalteRel.common.future.IFuture Init() {
			achievementService = new SteamAchievementService();
			storage = new SteamRemoteStorageService();

			// Both checks run before any other Steam call so a mismatched wrapper or native
			// library fails with a clear message.
			if (!Packsize.Test()) {
				throw new Exception("[Steamworks.NET] Packsize Test returned false, the " +
					"wrong version of Steamworks.NET is being run in this platform.");
			}

			if (!DllCheck.Test()) {
				throw new Exception("[Steamworks.NET] DllCheck Test returned false, One or " +
					"more of the Steamworks binaries seems to be the wrong version.");
			}

			try {
				// If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the
				// Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.
				if (SteamAPI.RestartAppIfNecessary(Steamworks.AppId_t.Invalid)) {
					// Steam is relaunching the game, so this copy quits; the throw stops the rest
					// of startup in the meantime.
					Application.Quit();
					throw new Exception("steam error");
				}
			} catch (DllNotFoundException e) { // We catch this exception here, as it will be the first occurrence of it.
				throw new Exception("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct" +
					" location. Refer to the README for more details.\n" + e);
			}

			initialized = SteamAPI.Init();

			if (!initialized) {
				throw new Exception("[Steamworks.NET] SteamAPI_Init() failed. Refer to " +
					"Valve's documentation or the comment above this line for more information.");
			}

			SteamClient.SetWarningMessageHook(this.SteamAPIDebugTextHook);

			loopTransit = new LoopTransit();
			// Steam callbacks, including achievement and storage replies, fire only from
			// RunCallbacks, so this loop must run while the platform lives.
			loopTransit.LoopOn(Loops.UPDATE, this.Update);

			string lang = SteamUtils.GetSteamUILanguage().ToLower();

			// Only Russian and German have their own locale; any other Steam language falls back
			// to English.
			switch (lang) {
				case "russian":
					locale = "ru";
					break;
				case "german":
					locale = "de";
					break;
				default:
					locale = "en";
					break;
			}

			// Setup is synchronous, so the future is already complete when returned.
			ManualStateFuture future = new ManualStateFuture();
			future.Complete();
			return future;
		}

		public void UnInit() {
			Drop();
		}

		private void Update() {
			SteamAPI.RunCallbacks();
		}

		private void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText) {
			// if you're running in the debugger, only warnings (nSeverity >= 1) will be sent
			// if you add -debug_steamapi to the command-line, a lot of extra informational messages will also be sent
			Debug.LogWarning(pchDebugText);
		}

		public override void Drop() {
			if (dropped) {
				return;
			}

			// The callback loop stops before shutdown so RunCallbacks is never called on a closed
			// API.
			loopTransit.Drop();
			SteamAPI.Shutdown();

			base.Drop();
		}
	}
}
