using Assets.game.section.comix;
using Assets.game.section.endGame;
using Assets.game.section.gameplay;
using Assets.game.section.perks;
using Assets.game.section.start;
using Assets.preloader;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host {
	/// <summary>
	/// Plays Unity's role: registers what each scene holds, loads "Start" and runs the frame loop
	/// until the game quits. Debug.Log prints to stdout.
	/// </summary>
	public static class Program {
		public static void Main() {
			EngineHost.RegisterScene("Start", () => {
				new GameObject("Preloader").AddComponent<Preloader>();
				new GameObject("StartSection").AddComponent<StartSection>();
			});
			EngineHost.RegisterScene("GamePlay", () => new GameObject("GamePlaySection").AddComponent<GamePlaySection>());
			EngineHost.RegisterScene("Perks", () => new GameObject("PerksSection").AddComponent<PerksSection>());
			EngineHost.RegisterScene("Comix", () => new GameObject("ComixSection").AddComponent<ComixSection>());
			EngineHost.RegisterScene("EndGame", () => new GameObject("EndGameSection").AddComponent<EndGameSection>());

			SceneManager.LoadScene("Start");
			EngineHost.RunUntilQuit(int.MaxValue);
		}
	}
}
