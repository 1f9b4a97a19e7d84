/*
 * Holds the door layer parameter key "direction" as a constant.
 */
namespace Assets.game.map.layer {
    public static class DoorLayerParams {
        public const string DIRECTION = "direction";
    }
}
