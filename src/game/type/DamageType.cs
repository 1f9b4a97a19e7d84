/*
 * Internal string constants that name damage kinds. Because they are const strings, they can be
 * used as switch case labels.
 */
namespace Assets.game.type {
	static class DamageType {
		public const string ELIXIR = "elixir";
		public const string ANY = "any";
		public const string EXPLOSIVE = "explosive";
		public const string FIRE = "fire";
		public const string COLD = "cold";
		public const string ACID = "acid";
		public const string HEAL = "heal";
	}
}
