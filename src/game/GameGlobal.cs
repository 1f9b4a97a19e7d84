/*
 * Process-wide, string-keyed RawNode dictionary; null until something assigns it.
 */
using System.Collections.Generic;
using TalteRel.common;

namespace Assets.game {
    static class GameGlobal {
        public static Dictionary<string, RawNode> data { get; set; }
    }
}
