/*
 * PointerBase variant that lets a GameObject hold a reference to a ChestObj.
 */
using Assets.game.map.chest;

namespace Assets.game.component.pointer {
    public class ChestPointer : PointerBase<ChestObj> {
    }
}
