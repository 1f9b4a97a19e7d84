/*
 * Stoneskin skill that is held down. Pressing shows a particle effect just above the parent
 * character and applies each of the skill's effects to it. Releasing removes every active effect
 * of a matching type and then raises onUseUp. CanUse adds no conditions, so only the cooldown and
 * mana gate it.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.skills.fat {
    public class FatStoneskinSkill : SkillBase {
        public FatStoneskinSkill(SubCharacter character, description.skills.SkillData skillData) : base(character, skillData) {
            useKeyUp = true;
            useLoopSound = true;
        }

        public override void UseOnKeyUp() {
            // Walks a snapshot of the effect collection, so changes to it during the loop don't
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
            var characterView = CharacterManager.GetView(character.parent);
            FXUtil.Create("prefab/particle/fat_skill+1", 0.3f, characterView.GetPosition() + Vector2.up * 0.1f, SpriteUtil.LAYER_HIGH_FX);
            foreach (description.effect.EffectData effectData in skillData.effectDatas) {
                EffectUtil.Apply(character.parent, new CommonCharacterData(character), effectData);
            }
        }

        public override bool CanUse(bool showWarning = false) {
            return true;
        }
    }
}
