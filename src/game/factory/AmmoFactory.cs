/*
 * Creates a piece of ammo from its data and the given common character data, then registers it
 * with AmmoManager before returning it.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.shooting.ammo;
using Assets.game.shooting.ammo;
using Assets.game.shooting.ammo._base;
using Assets.game.manager;
using System;

namespace Assets.game.factory {
    public static class AmmoFactory {
        public static AmmoBase Build(AmmoData ammoData, CommonCharacterData commonCharacterData) {
            var type = ammoData.type;
            // The type field does not steer construction: every call builds SimpleAmmo.
            AmmoBase ammo = new SimpleAmmo(ammoData, commonCharacterData);

            if(ammo == null) {
                throw new Exception("Unknow type: " + type);
            }

            // Registration happens inside the factory, so callers receive ammo already added to
            // AmmoManager.
            AmmoManager.Add(ammo);
            return ammo;
        }
    }
}
