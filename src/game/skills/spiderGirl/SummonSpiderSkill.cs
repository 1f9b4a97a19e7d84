/*
 * Replaces the character's spiders with a fresh batch placed toward the crosshair. It plays a
 * summon effect and aims at a point two tiles from the caster in the crosshair's direction. Every
 * existing character with the summoned id is killed, then summonCount allies are added, each with
 * the caster's hit dice, a third of its base damage and the caster as owner. Each ally takes a
 * distinct random position around that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using Pathfinding;
using UnityEngine;

namespace Assets.game.skills.spiderGirl
{
    internal class SummonSpiderSkill : SkillBase
    {
        public SummonSpiderSkill(character.model.SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            var charView = manager.CharacterManager.GetView(character.parent);
            FXUtil.Create("prefab/FX/summon", 2, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, sortingOrder: 0, parent: charView.subCharacterView.mainObj);

            Vector2 target = Assets.game.common.CursorHelper.crosshairPoint;

            var targetV2 = ((Vector3)target).ToV2();
            // Only the direction is kept. For example, caster at (0,0) and crosshair at (3,4)
            // normalize to (0.6,0.8), and with tile size 1 the result is (1.2,1.6).
            var directionToTarget = targetV2 - charView.GetPosition();

            Vector2 dir = directionToTarget.normalized * SpriteUtil.GetTileSize() * 2;
            
            var summonPositions = AIUtils.GetPositionsAround(charView.GetPosition() + dir, 1);

            // Iterates over a copy, so the loop does not depend on the manager's collection
            // staying unchanged while kills happen.
            foreach (var view in new List<CharacterView>(manager.CharacterManager.GetAllWithId(skillData.characterData.id)))
            {
                view.character.subCharacter.health.Kill();
            }
            
            for (int i = 0; i < skillData.summonCount; ++i )
            {
                // Summons always use the ALLY_COLLIDER layer, whatever the caster's layer, and
                // keep plain hit dice with no multiplier.
                var clone = manager.CharacterManager.Add(
                    new Character(Layers.ALLY_COLLIDER, new SubCharacter(skillData.characterData), character.parent.GetHitDice()));
                // Damage is a third of the caster's, so base damage 30 gives 10.
                clone.character.SetBaseDamage(character.parent.GetBaseDamage() / 3);
                ((AIControllerBase)clone.controller).SetOwner(charView);

                // Each used position is removed so no two spiders share it. Once positions run
                // out, the remaining spiders stack on the caster.
                if (summonPositions.Count > 0)
                {
                    int r = UnityEngine.Random.Range(0, summonPositions.Count);
                    var nextPos = summonPositions[r];
                    summonPositions.RemoveAt(r);
                    clone.SetPosition(nextPos);
                }
                else
                {
                    clone.SetPosition(charView.GetPosition());
                }
                
                // A mark is left on the tile layer where each spider lands.
                FXUtil.Create("prefab/FX/mark", 1, clone.GetPosition(), SpriteUtil.LAYER_TILE, sortingOrder: 100);
            }
        }

        public override bool CanUse(bool showWarning = false) => true;
    }
}
