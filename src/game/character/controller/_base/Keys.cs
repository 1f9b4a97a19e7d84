using Assets.game.manager.inputManager;

namespace Assets.game.character.controller._base
{
    /// <summary>
    /// Gamepad control states the player controller asks for: held, released, pressed.
    /// </summary>
    public static class Keys
    {
        public const int KeyAttack = InputManager.sGET;
        public const int KeyAttackUp = InputManager.sUP;
        public const int KeyNext = InputManager.sDOWN;
    }
}
