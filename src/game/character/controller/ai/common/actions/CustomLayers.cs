namespace Assets.game.character.controller.ai.common.actions
{
    /// <summary>
    /// Character layers (factions): the player's side and the enemies.
    /// </summary>
    public static class CustomLayers
    {
        public const int CHARACTERS_PLAYER = Layers.ALLY_COLLIDER;
        public const int CHARACTERS_ENEMY = Layers.ENEMY_COLLIDER;
    }
}
