using Assets.game;

namespace Assets.scripts.reactive.core {
    /// <summary>
    /// Physics layers of characters (player's side, enemies) and of their ammo (player's, enemies',
    /// which can be reflected).
    /// </summary>
    public enum Layer {
        Character = Layers.ALLY_COLLIDER,
        EnemyCharacterEnemy = Layers.ENEMY_COLLIDER,
        Ammo = Layers.ALLY_BULLET,
        GlowAmmo = Layers.ENEMY_BULLET
    }
}
