/*
 * Gathers the achievement ids as string constants whose values equal their identifiers, so callers
 * refer to them by name instead of repeating literals.
 */
namespace Assets.game.manager {
    /// <summary>
    /// Achievement ids: the Steam achievement names, the PlayerPrefs key suffixes and, for
    /// KNIGHT_REFLECT and ROBOT_EAT_PISTOL, the GEvent categories their achievements listen to.
    /// </summary>
    public static class AchievementID {
        /// <summary>
        /// Being const, each value is copied into the code that uses it at compile time; changing a
        /// string needs those callers rebuilt, and anything already keyed by the old string will no
        /// longer match.
        /// </summary>
        public const string ABSORB_FAT = "ABSORB_FAT";
        public const string COLLECT_ALL_MASKS = "COLLECT_ALL_MASKS";
        public const string COLLECT_ALL_WEAPONS = "COLLECT_ALL_WEAPONS";
        public const string DESTROY_DECOR = "DESTROY_DECOR";
        /// <summary>
        /// The numbered ids are separate strings; nothing here links the 1, 2 and 3 variants, so
        /// code handling each must name each one.
        /// </summary>
        public const string ELIXIR_ADD_SAVES_1 = "ELIXIR_ADD_SAVES_1";
        public const string ELIXIR_ADD_SAVES_2 = "ELIXIR_ADD_SAVES_2";
        public const string ELIXIR_ADD_SAVES_3 = "ELIXIR_ADD_SAVES_3";
        public const string ELIXIR_ASCETIC = "ELIXIR_ASCETIC";
        public const string ELIXIR_BLEEDING = "ELIXIR_BLEEDING";
        public const string ELIXIR_CHAMPIONS = "ELIXIR_CHAMPIONS";
        public const string ELIXIR_FAT_ENEMY = "ELIXIR_FAT_ENEMY";
        public const string ELIXIR_NO_BONUSES = "ELIXIR_NO_BONUSES";
        public const string ELIXIR_NO_PERKS = "ELIXIR_NO_PERKS";
        public const string ELIXIR_NO_SAVES = "ELIXIR_NO_SAVES";
        public const string ELIXIR_ONLY_MASK = "ELIXIR_ONLY_MASK";
        public const string ELIXIR_ROOM_COUNT_3 = "ELIXIR_ROOM_COUNT_3";
        public const string ELIXIR_STRONG_ENEMY = "ELIXIR_STRONG_ENEMY";
        public const string FIRE_HECK_DEATH = "FIRE_HECK_DEATH";
        public const string FROST_HECK_DEATH = "FROST_HECK_DEATH";
        public const string KILL_ALL_CHAMPION_TYPES = "KILL_ALL_CHAMPION_TYPES";
        /// <summary>
        /// KILL_BOSS2, KILL_BOSS3 and KILL_SUCCUBUS each come in plain, BY_TIME and WITHOUT_INJURY
        /// forms, each a distinct string.
        /// </summary>
        public const string KILL_BOSS2 = "KILL_BOSS2";
        public const string KILL_BOSS2_BY_TIME = "KILL_BOSS2_BY_TIME";
        public const string KILL_BOSS2_WITHOUT_INJURY = "KILL_BOSS2_WITHOUT_INJURY";
        public const string KILL_BOSS3 = "KILL_BOSS3";
        public const string KILL_BOSS3_BY_TIME = "KILL_BOSS3_BY_TIME";
        public const string KILL_BOSS3_WITHOUT_INJURY = "KILL_BOSS3_WITHOUT_INJURY";
        public const string KILL_CHAMPION_WITHOUT_INJURY = "KILL_CHAMPION_WITHOUT_INJURY";
        public const string KILL_ENEMIES_BY_WEAPON = "KILL_ENEMIES_BY_WEAPON";
        public const string KILL_SUCCUBUS = "KILL_SUCCUBUS";
        public const string KILL_SUCCUBUS_BY_TIME = "KILL_SUCCUBUS_BY_TIME";
        public const string KILL_SUCCUBUS_WITHOUT_INJURY = "KILL_SUCCUBUS_WITHOUT_INJURY";
        public const string KNIGHT_REFLECT = "KNIGHT_REFLECT";
        public const string LOSE_MASK_BUT_NOT_DIED = "LOSE_MASK_BUT_NOT_DIED";
        public const string NINJA_EQUIP_WEAPON = "NINJA_EQUIP_WEAPON";
        public const string OPEN_FIRST_ENDING = "OPEN_FIRST_ENDING";
        public const string OPEN_SECOND_ENDING = "OPEN_SECOND_ENDING";
        public const string OPEN_THIRD_ENDING = "OPEN_THIRD_ENDING";
        /// <summary>
        /// These numbered sets start at 0, unlike the ELIXIR_ADD_SAVES ids, which start at 1.
        /// </summary>
        public const string PASS_GAME_FOR_TIME_0 = "PASS_GAME_FOR_TIME_0";
        public const string PASS_GAME_FOR_TIME_1 = "PASS_GAME_FOR_TIME_1";
        public const string PASS_GAME_FOR_TIME_2 = "PASS_GAME_FOR_TIME_2";
        public const string PASS_GAME_ONLY_GIRL_0 = "PASS_GAME_ONLY_GIRL_0";
        public const string PASS_GAME_WITHOUT_MASK_LOSE_0 = "PASS_GAME_WITHOUT_MASK_LOSE_0";
        public const string PASS_GAME_WITHOUT_MASK_LOSE_1 = "PASS_GAME_WITHOUT_MASK_LOSE_1";
        public const string PASS_GAME_WITHOUT_MASK_LOSE_2 = "PASS_GAME_WITHOUT_MASK_LOSE_2";
        public const string PASS_LEVEL_WITHOUT_INJURY = "PASS_LEVEL_WITHOUT_INJURY";
        public const string ROBOT_EAT_PISTOL = "ROBOT_EAT_PISTOL";
        public const string STAY_ALIVE = "STAY_ALIVE";
        public const string SWAT_EQUIP_WEAPON = "SWAT_EQUIP_WEAPON";
    }
}
