namespace Assets.game.common.ui.settings {
	public enum Options {
		Main,
		Video,
		Audio,
		Control,
		Gameplay
	} ;
}
