/*
 * String constants naming why a character loses control, from speech, death and stun to dash,
 * weapon selection, inventory and teleport, plus an ANY value. Each value is the lowercase
 * snake_case form of its constant's name.
 */
namespace Assets.game.character.controller.looseControl
{
    public class LooseControlCause
    {
        public const string SPEECH = "speech";

        public const string DEATH = "death";

        public const string IMMOBILITY = "immobility";

        public const string IMPULSE = "impulse";

        public const string STUN = "stun";

        public const string HIT_SHOCK = "hit_shock";

        public const string DASH = "dash";

        public const string EAT_WEAPON = "eat_weapon";

        public const string NINJA_INVISIBILITY = "ninja_invisibility";

        public const string ANY = "any";

        public const string WEAPON_SELECT = "weapon_select";

        public const string INVENTORY = "inventory";

        public const string TELEPORT = "teleport";
    }
}
