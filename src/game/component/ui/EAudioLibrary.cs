namespace Assets.game.component.ui {
    /// <summary>
    /// Audio volume groups; the values are the layers of GameSettings.SFX_LAYER and MUSIC_LAYER.
    /// </summary>
    public enum EAudioLibrary {
        SOUND = 0,
        MUSIC = 1
    }
}
