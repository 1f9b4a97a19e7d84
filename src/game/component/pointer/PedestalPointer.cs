/*
 * PointerBase variant that lets a GameObject hold a reference to a PedestalObj.
 */
using Assets.game.map.pedestal;

namespace Assets.game.component.pointer {
    public class PedestalPointer : PointerBase<PedestalObj> {
    }
}
