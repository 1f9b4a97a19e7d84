namespace Assets.game.component.ui {
    /// <summary>
    /// Audio volume groups for AudioPlayer.SetVolume: the layers of GameSettings.SFX_LAYER and
    /// MUSIC_LAYER.
    /// </summary>
    public static class EAudioLibrary {
        public const int SOUND = GameSettings.SFX_LAYER;
        public const int MUSIC = GameSettings.MUSIC_LAYER;
    }
}
