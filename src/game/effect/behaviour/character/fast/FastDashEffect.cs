/*
 * Grants a temporary resist while active. When applied, it starts a separate resist effect on the
 * same target, using this effect's tick count and tick time. It applies only to targets that are
 * alive and not marked as construct.
 */
using System.Collections.Generic;
using Assets.game.character.subCharacter;
using Assets.game.character.model;

namespace Assets.game.effect.behaviour.character.fast {
	public class FastDashEffect : EffectBase {
		public FastDashEffect (
			Character target,
			CommonCharacterData caster,
			string type,
			string addType,
			Dictionary<string, object> additionParams,
			string inflictionType, 
			float tickTime) : base (target, caster, type, addType, additionParams, inflictionType, tickTime) {

		}

		protected override void OnApply () {
			// The resist is started with the type "resist", the key "dash_additition", and the
			// parameter array "resist_type", "any", "power", 1.
			EffectUtil.ApplyTemporary (
				target, 
				caster, 
				"resist", 
				"dash_additition", 
				effectData.ticksCount, 
				effectData.tickTime,
				new object[] { "resist_type", "any", "power", 1 });
		}

		/// <summary>
		/// Cancel does nothing here, so the resist started in OnApply is not removed by this
		/// effect.
		/// </summary>
		protected override void OnCancel() {
		}

		protected override void OnTick () {
		}

		public override bool CanApply () {
			return !target.subCharacter.health.died && !target.subCharacter.characterData.construct;
		}
	}
}
