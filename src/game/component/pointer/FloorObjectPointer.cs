/*
 * PointerBase variant that lets a GameObject hold a reference to a FloorObjBase.
 */
using Assets.game.items.floor._base;

namespace Assets.game.component.pointer {
    public class FloorObjectPointer : PointerBase<FloorObjBase> {
    }
}
