namespace Assets.game.data {
    /// <summary>
    /// Character layers (factions).
    /// </summary>
    public enum LayerEnum {
        Player = 20,
        Enemy = 21
    }
}
