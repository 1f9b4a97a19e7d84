namespace Assets.game.character.controller.ai
{
    /// <summary>
    /// Loop types of the game's own: the AI thinks on AI_UPDATE, run each frame after UPDATE.
    /// </summary>
    public static class CustomLoops
    {
        public const int AI_UPDATE = 3;
    }
}
