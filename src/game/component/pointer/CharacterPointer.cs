/*
 * PointerBase variant that lets a GameObject hold a reference to a CharacterView.
 */
using Assets.game.character;

namespace Assets.game.component.pointer {
    public class CharacterPointer : PointerBase<CharacterView> {
    }
}
