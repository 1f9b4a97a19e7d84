/*
 * Controller whose control-loss and control-return hooks do nothing, so it only has the base
 * class's cause tracking and speed calculation.
 */
using Assets.game.character.controller._base;

namespace Assets.game.character.controller.ai
{
    public class AIEmpty : CharacterControllerBase
    {
        public AIEmpty(CharacterView characterView) : base(characterView)
        {

        }

        protected override void OnLooseControl()
        {

        }

        protected override void OnEnableControl()
        {

        }
    }
}
