/*
 * Holds a set of effect names and the character data of their creator for this object.
 */
using Assets.game.component.destroy;
using Assets.game.common;
using Assets.game.util;
using UnityEngine;
using Assets.game.character.subCharacter;

namespace Assets.game.component {
    public class SurfaceEffect : MonoBehaviour {
        public string[] effects;
        public CommonCharacterData creator;
    }
}
