/*
 * PointerBase variant that lets a GameObject hold a reference to an AmmoBase.
 */
using Assets.game.shooting.ammo._base;

namespace Assets.game.component.pointer {
    internal class AmmoPointer : PointerBase<AmmoBase> {
    }
}
