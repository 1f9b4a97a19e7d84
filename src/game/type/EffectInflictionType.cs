/*
 * String names for the ways an effect is applied: surface, temporary, constant or instant.
 */
namespace Assets.game.type {
    public class EffectInflictionType {
        public const string SURFACE = "surface";
        public const string TEMPORARY = "temporary";
        public const string CONSTANT = "constant";
        public const string INSTANT = "instant";
    }
}
