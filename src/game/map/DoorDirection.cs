/*
 * String constants for the four door directions, each one the lowercase compass word.
 */
namespace Assets.game.map {
    public static class DoorDirection {
        public const string WEST = "west";
        public const string EAST = "east";
        public const string NORTH = "north";
        public const string SOUTH = "south";
    }
}
