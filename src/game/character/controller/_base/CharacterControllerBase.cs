/*
 * Base for character controllers that keeps a count of named reasons for losing control in a
 * LooseControlHelper and turns changes of that count into the OnLooseControl and OnEnableControl
 * hooks that subclasses implement. Control adds or removes a cause directly. A per-update loop
 * lets the helper update its causes and fires OnEnableControl when that update takes the count
 * from above zero to zero. GetSpeed scales a base speed by the character's speed-modifier effect.
 */
using Assets.game.character.controller.looseControl;
using Assets.game.manager;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller._base
{
    public abstract class CharacterControllerBase : ControlLoopBehaviour
    {
        public LooseControlHelper looseControlHelper { get; private set; }
        protected CharacterView characterView;
        private readonly LoopTransit updateLooseController;
        /// <summary>
        /// The loss-of-control update runs in its own LoopTransit on Loops.UPDATE, separate from
        /// this behaviour's own loop; Drop releases it.
        /// </summary>
        protected CharacterControllerBase(CharacterView characterView)
        {
            looseControlHelper = new LooseControlHelper();
            this.characterView = characterView;
            updateLooseController = new LoopTransit();
            // Метод для задержки потери контроля
            updateLooseController.LoopOn(Loops.UPDATE, InnerUpdate1);
        }

        private void InnerUpdate1()
        {
            // The count is sampled before the helper updates, so a drop from positive to zero
            // during that update is caught here. A cause removed through Control has already fired
            // OnEnableControl there, and it leaves the count at zero before this check, so the
            // hook does not fire twice.
            bool isLooseControl = looseControlHelper.causeCount > 0;
            looseControlHelper.Update();

            // если мы вернули управление, то обрабатываем это
            if (isLooseControl && looseControlHelper.causeCount == 0)
            {
                OnEnableControl();
            }
        }

        public bool CheckLooseControlCause(string cause)
        {
            return looseControlHelper.Contains(cause);
        }

        public UnityEngine.Vector2 GetSpeed(UnityEngine.Vector2 direction)
        {
            // Keeps the direction and replaces its length with the modified speed; a zero vector
            // normalizes to zero and stays zero.
            float speed = GetSpeed(direction.magnitude);
            return direction.normalized * speed;
        }

        public float GetSpeed(float speed)
        {
            // "modify_speed_value" acts as a fraction of the base speed: speed 4 with 0.25 gives 4
            // + 1 = 5, and with -0.5 gives 4 - 2 = 2.
            var effects = characterView.character.effects.effectValues;
            effects.TryGetValue("free_action", out object freeAction);
            // A missing "free_action" entry leaves freeAction null, which counts as 0.
            int _freeAction = (int?)freeAction ?? 0;

            float perValue = 0;
            if (effects.TryGetValue("modify_speed_value", out object value))
            {
                perValue = (float)value;
            }
            // A positive free_action cancels only slowing modifiers; speed-ups still apply.
            if (perValue < 0 && _freeAction > 0)
            {
                perValue = 0;
            }

            return speed + (speed * perValue);
        }

        /// <summary>
        /// Losing control with a cause that is already present is ignored, so repeating a call does
        /// not pass a new time for that cause. OnLooseControl fires only when the first cause
        /// arrives, going from 0 to 1. Enabling removes the cause, and OnEnableControl fires
        /// whenever no causes remain afterwards, including when the removed cause was never present
        /// and the count was already zero.
        /// </summary>
        public void Control(bool enable = true, string cause = "any", float time = -1)
        {
            if (!enable && looseControlHelper.Contains(cause))
            {
                return;
            }

            // если нам нужно потерять управление
            if (enable == false)
            {
                looseControlHelper.AddCause(cause, time);
                if (looseControlHelper.causeCount == 1)
                {
                    OnLooseControl();
                }
            }
            else
            {
                looseControlHelper.RemoveCause(cause);

                if (looseControlHelper.causeCount == 0)
                {
                    OnEnableControl();
                }
            }
        }

        protected abstract void OnLooseControl();
        protected abstract void OnEnableControl();

        /// <summary>
        /// The guard makes repeated Drop calls do nothing; the loop transit is released before the
        /// base drop.
        /// </summary>
        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            updateLooseController.Drop();
            base.Drop();
        }
    }
}
