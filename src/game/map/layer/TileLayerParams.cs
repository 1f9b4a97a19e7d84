namespace Assets.game.map.layer {
    /// <summary>
    /// Parameter keys for tile layers; the value strings are fixed and lowercase.
    /// </summary>
    public static class TileLayerParams {
        public const string PREFAB = "prefab"; // префаб содержащий спрайт и зависимые компоненты (коллайдер)
        public const string TAG = "tag";
        public const string TOP = "top";
        public const string ORDER = "order";

    }
}
