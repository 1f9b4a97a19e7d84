namespace Assets.game.character.controller.ai.common.actions {
    /// <summary>
    /// Character layers (factions): the player's side and the enemies.
    /// </summary>
    public static class CustomLayers {
        public const int CHARACTERS_PLAYER = 20;
        public const int CHARACTERS_ENEMY = 21;
    }
}
