namespace Assets.scripts.reactive.core {
    /// <summary>
    /// Layers of characters (20 player's side, 21 enemies) and of their ammo (29 player's, 30
    /// enemies', which can be reflected).
    /// </summary>
    public enum Layer {
        Character = 20,
        EnemyCharacterEnemy = 21,
        Ammo = 29,
        GlowAmmo = 30
    }
}
