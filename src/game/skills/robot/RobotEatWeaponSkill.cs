/*
 * Lets the character consume its current weapon. It plays an effect and an eat animation, and once
 * the animation is done it raises an achievement event with the weapon's id, destroys the weapon,
 * equips the first one left, and drops either a bullet box or a health potion at the nearest
 * walkable pathfinding node. Use is allowed only while more than one weapon is carried.
 */
using Assets.game.character;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.description.effect;
using Assets.game.effect;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using Pathfinding;
using UnityEngine;

namespace Assets.game.skills.robot
{
    public class RobotEatWeaponSkill : SkillBase
    {
        public RobotEatWeaponSkill(character.model.SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            var charView = CharacterManager.GetView(character.parent);
            FXUtil.Create("prefab/FX/robotEat", 1, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, sortingOrder: 0, parent: charView.subCharacterView.mainObj);
            
            // The cast requires the sub-character view to be a RobotSubCharacterView, otherwise it
            // throws InvalidCastException.
            var rSv = (character.subCharacter.character.RobotSubCharacterView)charView.subCharacterView;
            rSv.EatAnimation().AddListener(f =>
            {
                // The listener can fire before completion, so work starts only once the result is
                // done.
                if (!f.isDone) return;
                // Raised before destroying, while current still refers to the eaten weapon.
                GEvent.Call(AchievementID.ROBOT_EAT_PISTOL, character.parent.weapons.current.weaponData.id);
                character.parent.weapons.DestroyItem(character.parent.weapons.current);
                // CanUse requiring more than one weapon is what leaves an entry to equip here.
                character.parent.weapons.Equip(character.parent.weapons.collection[0]);

                var nIc = new NNConstraint
                {
                    walkable = true
                };
                // Snaps the drop point onto the nearest walkable graph node.
                var nDC = AstarPath.active.GetNearest(charView.GetPosition(), nIc);
                var p = nDC.position;
                // A failed 0.5 check picks bullet_box1 and a passed one picks health_potion1.
                var cD = DataRepo.itemCollection[!RandomUtil.Check(0.5f) ? "bullet_box1" : "health_potion1"];
                var onfloor = FloorObjFactory.Build(cD, charView.GetPosition(), p);
                onfloor.Initialize();
                
                DropManager.Add(onfloor);
            });
        }

        public override bool CanUse(bool showWarning = false) => character.parent.weapons.count > 1;
    } 
    
}
