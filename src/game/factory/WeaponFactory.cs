/*
 * Picks the view class for a weapon from its data. handType is searched for substrings in a fixed
 * order, and only range weapons also look at the id.
 */
using Assets.game.shooting.model;
using Assets.game.shooting.weapon;
using Assets.game.shooting.weapon._base;

namespace Assets.game.factory
{
    public static class WeaponFactory
    {
        public static WeaponViewBase Build(Weapon weapon)
        {
            // "chain" is tested before "range", so a handType containing both gives the chain
            // melee view. A handType with neither ends at the plain melee view; for example, a
            // handType of "range" with the id "blind_gun" gives BlindWeaponView.
            if (weapon.weaponData.handType.Contains("chain"))
            {
                return new MeleeChainWeaponView(weapon);
            }
            if (weapon.weaponData.handType.Contains("range"))
            {
                switch (weapon.weaponData.id)
                {
                    case "blind_gun":
                        return new BlindWeaponView(weapon);
                    case "flamethrower":
                    case "trap_flamethrower0":
                        return new FlamethrowerWeaponView(weapon);
                }
                return new RangeWeaponView(weapon);
            }
            return new MeleeWeaponView(weapon);
        }
    }
}
