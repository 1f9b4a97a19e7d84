/*
 * The sections of the settings screen: main, video, audio, control and gameplay.
 */
namespace Assets.game.common.ui.settings {
	public enum Options {
		Main,
		Video,
		Audio,
		Control,
		Gameplay
	} ;
}
