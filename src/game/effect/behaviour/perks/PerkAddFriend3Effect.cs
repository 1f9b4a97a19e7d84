/*
 * Defines a third perk effect with no behaviour of its own. The constructor forwards its arguments
 * to EffectBase, and its apply, tick and cancel hooks are empty, so only the CanApply gate applies
 * here, and that gate accepts everything.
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

namespace Assets.game.effect.behaviour.perks {
	class PerkAddFriend3Effect : EffectBase {
		public PerkAddFriend3Effect(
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
		/// Returns true unconditionally, so dead targets and targets that disallow effects are both
		/// accepted.
		/// </summary>
		public override bool CanApply() {
			return true;
		}
	}
}
