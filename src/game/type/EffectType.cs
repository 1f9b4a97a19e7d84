/*
 * Internal static class of string constants that name effects. Blank lines split them into groups:
 * general effects, a second set, perk effects that start with perk_, and a final set. Because they
 * are const strings, they can be used as switch case labels, and their values are compiled into
 * each place that uses them. Most values are the constant name in lowercase, but several are not,
 * so matching against data must use the string value and not the name.
 */
namespace Assets.game.type {
	/// <summary>
	/// Has no access modifier, so the class is internal and only visible inside its own assembly.
	/// </summary>
	static class EffectType {
		public const string ELIXIR_DOT = "elixir_dot";
		public const string ELIXIR_REGENERATION = "elixir_regeneration";
		public const string NECRO_PASSIVE_SUMMON = "necro_passive_summon";
		public const string MANA_BOSS_SERVICE = "mana_boss_service";
		public const string APPLY_EFFECT_AURA = "apply_effect_aura";
		public const string SUMMON_BY_TIME = "summon_by_time";
        public const string SURFACE_WALK = "surface_walk";
        public const string IMPULSE = "impulse";
		public const string FREE_ACTION = "free_action";
        public const string MODIFY_SPEED = "modify_speed";
        public const string DECREASE_SPEED_AURA = "decrease_speed_aura";
        public const string AREA_AMMO_SLOW = "area_ammo_slow";
        public const string DOT_FIRE = "dot_fire";
        public const string DOT_ACID = "dot_acid";
        public const string DOT_COLD = "dot_cold";

		public const string RESIST = "resist";
		public const string FAT_STONESKIN = "fat_stoneskin";
		public const string FAT_IMMORTALITY = "fat_immortality";
		public const string KNIGHT_SHIELD = "knight_shield";
		public const string FAST_RECOIL = "fast_recoil";
		public const string FAST_DASH = "fast_dash";
		/// <summary>
		/// The value is fast_fake_speedup, with no underscore between speed and up, unlike the
		/// constant name.
		/// </summary>
		public const string FAST_FAKE_SPEED_UP = "fast_fake_speedup";
		/// <summary>
		/// The value spells out modify where the name says MOD, giving fast_fake_modify_damage.
		/// </summary>
		public const string FAST_FAKE_MOD_DAMAGE = "fast_fake_modify_damage";
		/// <summary>
		/// In the same way, the value for the MOD_DISTANCE name is fast_fake_modify_distance.
		/// </summary>
		public const string FAST_FAKE_MOD_DISTANCE = "fast_fake_modify_distance";
		public const string BERSERK_FAKE = "berserk_fake";
		public const string NINJA_SPIRIT = "ninja_spirit";
		public const string GET_OVER_HERE = "get_over_here";
		public const string STUN = "stun";
		public const string STUN_RESIST = "stun_resist";
		public const string CHANGE_FACTION_AND_AI = "change_faction_and_ai";
		public const string INVISIBILITY = "invisibility";
        public const string INCREASE_FIRE_RATE = "increase_fire_rate";
        public const string MODIFY_BASE_DAMAGE = "modify_base_damage";
		public const string MODIFY_HIT_DICE = "modify_hit_dice";
		public const string MODIFY_ACCURACY = "modify_accuracy";
		public const string MODIFY_FIRE_RATE = "modify_fire_rate";
        /// <summary>
        /// The value is spelled modify_fire_rate_melee while the constant name reads MEELEE, and
        /// any text matched against it must use the value.
        /// </summary>
        public const string MODIFY_FIRE_RATE_MEELEE = "modify_fire_rate_melee";
        public const string MODIFY_FIRE_RATE_RANGE_SINGLE = "modify_fire_rate_range_single";
		public const string MODIFY_QUEUE_FIRE_RATE = "modify_queue_fire_rate";
		public const string AMMO_BACK_AFTER_SHOT = "ammo_back_after_shot";
		public const string SAMURAI_WHIRLWIND = "samurai_whirlwind";
		public const string FAKE_ACID_MODIFY_APPEARANCE = "fake_acid_modify_appearance";
		public const string FAKE_FROST_MODIFY_APPEARANCE = "fake_frost_modify_appearance";
		public const string FAKE_FIRE_MODIFY_APPEARANCE = "fake_fire_modify_appearance";
		public const string FAKE_PASSIVE_EFFECT_STUN = "fake_passive_effect_stun";


        /// <summary>
        /// Perk group: every value from here to the next blank line begins with perk_, and no other
        /// value in this class does, so a prefix check on the value picks out exactly these.
        /// </summary>
        public const string PERK_INCREASE_AMMO_CAPACITY = "perk_increase_ammo_capacity";
        public const string PERK_REGENERATION = "perk_regeneration";
        public const string PERK_AMMO_BACK_AFTER_KILL = "perk_ammo_back_after_kill";
        public const string PERK_DECREASE_ENEMY_HEALTH = "perk_decrease_enemy_health";
        public const string PERK_SAFE_DEATH = "perk_safe_death";
        public const string PERK_MODIFY_MANA_LIMIT = "perk_modify_mana_limit";
        public const string PERK_CAPACITY_MASK = "perk_capacity_mask";
        public const string PERK_CAPACITY_WEAPON = "perk_capacity_weapon";
        public const string PERK_LUCKY_MASK = "perk_lucky_mask";
        public const string PERK_LUCKY_CHEST = "perk_lucky_chest";
        public const string PERK_FAST_METABOLISM = "perk_fast_metabolism";
        public const string PERK_SUPPLY = "perk_supply";
        public const string PERK_AMBULANCE = "perk_ambulance";
        public const string PERK_JET_THRUST = "perk_jet_thrust";
        public const string PERK_COOLING = "perk_cooling";
        public const string PERK_PERK_SELECTION = "perk_perk_selection";
        public const string PERK_LITTLE_PATIENCE = "perk_little_patience";
        /// <summary>
        /// The PERK_FRIEND values add the word add: perk_add_friend1, perk_add_friend2,
        /// perk_add_friend3 and perk_add_friend_spiders.
        /// </summary>
        public const string PERK_FRIEND_1 = "perk_add_friend1";
        public const string PERK_FRIEND_2 = "perk_add_friend2";
        public const string PERK_FRIEND_3 = "perk_add_friend3";
        public const string PERK_FRIEND_SPIDERS = "perk_add_friend_spiders";
        public const string PERK_LIGHTNING = "perk_lightning";
        public const string PERK_MORE_RAGE = "perk_more_rage";
        public const string PERK_LUCKY = "perk_lucky";

        /// <summary>
        /// The final group after the perks, whose values have no perk_ prefix.
        /// </summary>
        public const string EXPLOSION = "explosion";
        public const string HIT_SHOCK = "hit_shock";
        public const string DESTROY_AMMO = "destroy_ammo";
        public const string SHADOW_WALK = "shadow_walk";
	}
}
