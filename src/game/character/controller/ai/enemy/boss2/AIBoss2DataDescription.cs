/*
 * Adds the second boss's settings to the common AI description: two attack-period arrays, a
 * weapon-switch-time array, and hpFactorSwitch, which is 0 when hp_factor_switch is missing.
 */
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.boss2 {
	public class AIBoss2DataDescription : AIWorkObjectDescription {
		public readonly float[] attackPeriodRange1;
		public readonly float[] attackPeriodRange2;
		public readonly float[] weaponSwitchTime;
		public float hpFactorSwitch;

		public AIBoss2DataDescription(RawNode node) : base(node) {
			attackPeriodRange1 = node.GetFloatArray("attack_period1");
			attackPeriodRange2 = node.GetFloatArray("attack_period2");
			weaponSwitchTime = node.GetFloatArray("weapon_switch_time");

			hpFactorSwitch = node.GetFloat("hp_factor_switch", 0);
		}
	}
}
