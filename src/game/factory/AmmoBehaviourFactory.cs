/*
 * Turns the "type" string of an ammo's data node into the behaviour object for that ammo, passing
 * the ammo, the node and the initial parameter dictionary unchanged to whichever class matches.
 */
using Assets.game.shooting.ammo._base;
using Assets.game.shooting.move;
using Assets.game.shooting.move._base;
using TalteRel.common;
using System;
using System.Collections.Generic;

namespace Assets.game.factory {
    static class AmmoBehaviourFactory {
        public static AmmoBehaviourBase Build(AmmoBase ammo, RawNode node, Dictionary<string, object> initialParams) {
            var type = node.GetString("type", string.Empty);
            switch(type) {
                case "linear":
                    return new LinearAmmoBehaviour(ammo, node, initialParams);
                case "auto_search":
                    return new AutoSearchAmmoBehaviour(ammo, node, initialParams);
                case "acceleration":
                    return new AccelerationAmmoBehaviour(ammo, node, initialParams);
                case "grenade":
                    return new GrenadeAmmoBehaviour(ammo, node, initialParams);
                case "manual_control":
                    return new ManualControlAmmoBehaviour(ammo, node, initialParams);
                default:
                    // Unlike AIFactory there is no fallback: any type outside the five cases,
                    // including the string.Empty fallback passed to GetString, stops with an
                    // Exception naming the type.
                    throw new Exception("Unknow type: " + type);
            }
        }
    }
}
