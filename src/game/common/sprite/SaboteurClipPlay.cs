namespace Assets.game.common.sprite {
    /// <summary>
    /// Volume layers of looping object sounds.
    /// </summary>
    public static class SaboteurClipPlay {
        public const int CONTINUOUS_OPEN_TREASURE_CHEST = GameSettings.SFX_LAYER;
    }
}
