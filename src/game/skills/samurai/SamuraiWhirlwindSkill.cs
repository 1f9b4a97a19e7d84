/*
 * Whirlwind skill that is held down. Pressing applies each of the skill's effects to the parent
 * character. Releasing drops every active effect whose type matches one of them and then raises
 * onUseUp. CanUse always allows it, so the cooldown and mana are the only gates.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.skills.samurai {
    class SamuraiWhirlwindSkill : SkillBase {
        public SamuraiWhirlwindSkill(SubCharacter character, description.skills.SkillData skillData) : base(character, skillData) {
            useKeyUp = true;
            useLoopSound = true;
        }

        public override void UseOnKeyUp() {
            // A snapshot of the collection is walked, so dropping effects during the loop doesn't
            // disturb the enumeration.
            foreach (EffectBase effect in new System.Collections.Generic.List<EffectBase>(character.parent.effects.collection)) {
                foreach (description.effect.EffectData effectData in skillData.effectDatas) {
                    if (effect.type == effectData.type) {
                        effect.Drop();
                    }
                }
            }

            base.UseOnKeyUp();
        }

        public override void OnUse() {
            foreach (description.effect.EffectData effectData in skillData.effectDatas) {
                EffectUtil.Apply(character.parent, new CommonCharacterData(character), effectData);
            }
        }

        public override bool CanUse(bool showWarning = false) {
            return true;
        }
    }
}
