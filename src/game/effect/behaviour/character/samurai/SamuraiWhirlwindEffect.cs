/*
 * Gates the samurai whirlwind effect. Its apply, tick and cancel hooks add no behaviour of their
 * own, so the class only decides whether the effect may start on a target.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.component.animation;
using Assets.game.effect;
using Assets.game.character.subCharacter;
using Assets.game.shooting.ammo;
using Assets.game.component.pointer;
using TalteRel.unityEngine.utils;
using TalteRel.unityEngine.future;
using TalteRel.common.future;
using Assets.game.util;
using Assets.game.character.controller.ai;
using Color = Assets.game.common.Color;

namespace Assets.game.effect.behaviour.character.samurai {
	public class SamuraiWhirlwindEffect : EffectBase {
		public SamuraiWhirlwindEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {

		}

		protected override void OnTick() {
		}

		protected override void OnApply() {
		}

		protected override void OnCancel() {
		}

		/// <summary>
		/// Rejects targets whose data disallows effects and targets that have died. Both values are
		/// read fresh at each call.
		/// </summary>
		public override bool CanApply() {
			return this.target.subCharacter.characterData.canApplyEffects &&
				   !this.target.subCharacter.health.died;
		}
	}
}
