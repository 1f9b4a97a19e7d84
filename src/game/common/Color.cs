namespace Assets.game.common {
    /// <summary>
    /// Colours of the game's interface.
    /// </summary>
    public static class Color {
        public static readonly UnityEngine.Color white = UnityEngine.Color.white;
    }
}
