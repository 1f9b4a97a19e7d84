namespace Assets.game.common.sprite {
    /// <summary>
    /// Mouse button numbers as Input.GetMouseButton takes them.
    /// </summary>
    public enum MouseButton {
        LEFT_BUTTON = 0
    }
}
