/*
 * Holds a sub-character's skills in build order; callers fill the public list directly and read it
 * by index.
 */
using System.Collections.Generic;
using Assets.game.skills;

namespace Assets.game.character.model {
    public class Skills {
        
        public List<SkillBase> collection = new List<SkillBase>();

        public Skills() {
        }

        public SkillBase Get(int idx) {
            return collection[idx];
        }
    }
}
