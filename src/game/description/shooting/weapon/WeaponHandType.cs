/*
 * Holds the hand-type strings as constants, so a weapon's handType can be compared without
 * repeating the literals.
 */
namespace Assets.game.description.shooting.weapon {
	public class WeaponHandType {
		public const string RANGE_ONE_HANDED = "range1";
		public const string RANGE_TWO_HANDED = "range2";
		public const string MELEE_ONE_HANDED = "melee1";
	}
}
