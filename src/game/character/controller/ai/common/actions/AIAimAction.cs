/*
 * Points the ranged weapon's sniper beam at the current target on each Update.
 */
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.shooting.model;
using Assets.game.util;
using Assets.game.shooting.weapon;

namespace Assets.game.character.controller.ai.common.actions
{
    public class AIAimAction : AIActionBase
    {
        private readonly RangeWeaponView rangeWeapon;
        private readonly AIWorkObject data;
        private readonly float attackRange;

        public AIAimAction(AIWorkObject data, float attackRange)
        {
            this.data = data;
            this.attackRange = attackRange;
            rangeWeapon = data.self.subCharacterView.weaponView as RangeWeaponView;
            // Without a ranged weapon that has a sniper beam, the action is created already done.
            if (rangeWeapon == null || !rangeWeapon.sniperBeamExist)
                isDone = true;
        }

        public override void Update()
        {
            // Without a target, the beam keeps its last destination.
            if (data.target != null)
                rangeWeapon.sniperBeamDestination = data.target.GetPosition();
        }

        public override void OnLooseControl()
        {

        }

        public override void OnEnableControl()
        {

        }
    }
}
