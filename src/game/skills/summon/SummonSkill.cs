/*
 * Adds summonCount characters without removing earlier summons. Each clone is placed on the
 * caster's layer with triple hit dice, a third of the base damage and the caster as owner. It
 * takes a random unused position around the caster, falling back to the caster's own spot when
 * none remain, and a mark effect is left where it lands.
 */
using System;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.skills.summon
{
    public class SummonSkill : SkillBase
    {
        public SummonSkill(SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }
        
        public override void OnUse()
        {
            var charView = manager.CharacterManager.GetView(character.parent);
            FXUtil.Create("prefab/FX/summon", 2, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, sortingOrder: 0, parent: charView.subCharacterView.mainObj);
            var summonPositions = AIUtils.GetPositionsAround(charView.GetPosition(), 1);
            for (int i = 0; i < skillData.summonCount; ++i )
            {
                var clone = manager.CharacterManager.Add(
                    new Character(character.parent.layer, new SubCharacter(skillData.characterData), character.parent.GetHitDice() * 3));
                clone.character.SetBaseDamage(character.parent.GetBaseDamage() / 3);
                ((AIControllerBase)clone.controller).SetOwner(charView);
                if (summonPositions.Count > 0)
                {
                    // With 3 positions, r falls in 0 to 2. After removal, the next clone draws
                    // from the 2 that are left.
                    int r = UnityEngine.Random.Range(0, summonPositions.Count);
                    var nextPos = summonPositions[r];
                    summonPositions.RemoveAt(r);
                    clone.SetPosition(nextPos);
                }
                else
                {
                    // The fallback stacks extra clones on the caster.
                    clone.SetPosition(charView.GetPosition());
                }
                
                FXUtil.Create("prefab/FX/mark", 1, clone.GetPosition(),SpriteUtil.LAYER_TILE, sortingOrder: 100);
                
            }

        }
        
        public override bool CanUse(bool showWarning = false) => true;
    }
}
