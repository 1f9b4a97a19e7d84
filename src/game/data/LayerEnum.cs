namespace Assets.game.data {
    /// <summary>
    /// Character layers (factions).
    /// </summary>
    public enum LayerEnum {
        Player = Layers.ALLY_COLLIDER,
        Enemy = Layers.ENEMY_COLLIDER
    }
}
