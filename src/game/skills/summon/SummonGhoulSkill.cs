/*
 * Summons characters of the configured data around the caster, first killing every existing
 * character with that id so only the new batch remains. Each of summonCount clones joins the
 * caster's layer with three times its hit dice and a third of its base damage. It also receives
 * one weapon chosen at random from the summoned data's comma-separated list and is owned by the
 * caster's view. It stands on an unused random spot around the caster, or on the caster once spots
 * run out.
 */
using System;
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.controller.ai.common;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.shooting.model;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.skills.summon
{
    public class SummonGhoulSkill : SkillBase
    {
        public SummonGhoulSkill(SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            var charView = manager.CharacterManager.GetView(character.parent);
            FXUtil.Create("prefab/FX/summon", 2, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, sortingOrder: 0, parent: charView.subCharacterView.mainObj);

            var summonPositions = AIUtils.GetPositionsAround(charView.GetPosition(), 1);

            // The list is copied before killing, so the loop does not iterate the manager's live
            // collection.
            foreach (var view in new List<CharacterView>(manager.CharacterManager.GetAllWithId(skillData.characterData.id)))
            {
                view.character.subCharacter.health.Kill();
            }
            
            for (int i = 0; i < skillData.summonCount; ++i )
            {
                var clone = manager.CharacterManager.Add(
                    new Character(character.parent.layer, new SubCharacter(skillData.characterData), character.parent.GetHitDice() * 3));
                clone.character.SetBaseDamage(character.parent.GetBaseDamage() / 3);
                // With "a,b", Random.Range(0, 2) returns 0 or 1, because the integer upper bound
                // is exclusive. Every id must be a key in weaponCollection.
                var weaponids = skillData.characterData.weapons.Split(',');
                clone.character.weapons.AddItem(new Weapon(DataRepo.weaponCollection[weaponids[UnityEngine.Random.Range(0, weaponids.Length)]]));
                ((AIControllerBase)clone.controller).SetOwner(charView);

                if (summonPositions.Count > 0)
                {
                    // The upper bound is exclusive, so r is always a valid index. Removing the
                    // entry keeps later clones off that spot.
                    int r = UnityEngine.Random.Range(0, summonPositions.Count);
                    var nextPos = summonPositions[r];
                    summonPositions.RemoveAt(r);
                    clone.SetPosition(nextPos);
                }
                else
                {
                    clone.SetPosition(charView.GetPosition());
                }
                
                // A mark effect is placed on the tile layer at each clone's final position.
                FXUtil.Create("prefab/FX/mark", 1, clone.GetPosition(), SpriteUtil.LAYER_TILE, sortingOrder: 100);
            }
        }

        public override bool CanUse(bool showWarning = false) => true;
    }
}
