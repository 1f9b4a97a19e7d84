/*
 * PointerBase variant that lets a GameObject hold a reference to a WheelObj.
 */
using Assets.game.map.wheel;

namespace Assets.game.component.pointer {
    public class WheelPointer : PointerBase<WheelObj> {
    }
}
