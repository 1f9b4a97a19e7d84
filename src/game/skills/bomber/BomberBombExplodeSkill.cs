/*
 * Detonates an existing bomb by raising GET_BOMB with an empty BombValue, which a listener is
 * expected to fill. CanUse blocks the skill while the bomb count is zero.
 */
using Assets.game.description.skills;
using TalteRel.unityEngine;

namespace Assets.game.skills.bomber
{
    public class BomberBombExplodeSkill : SkillBase
    {
        public BomberBombExplodeSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            BombValue valueObj = new BombValue();
            // After this call, valueObj.obj must have been set by a listener, or the Explode call
            // below fails on null.
            GEvent.Call(BombObject.GET_BOMB, valueObj);
            valueObj.obj.Explode();
        }

        public override bool CanUse(bool showWarning = false)
        {
            // With zero bombs, the skill is refused.
            if (SkillStatesService.bombsCount == 0)
            {
                if (showWarning)
                {
                    // If a warning is requested, the localized install_bomb text floats in white
                    // over the caster's main view object.
                    component.text.FloatingTextUtil.Create(common.locale.Locale.GetString("install_bomb"), UnityEngine.Color.white, 200f, 1f, manager.CharacterManager.GetView(character.parent).subCharacterView.mainObj);
                }
                return false;
            }
            return true;
        }
    }
}
