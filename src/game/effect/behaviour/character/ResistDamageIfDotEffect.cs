/*
 * On each tick, watches effectValues for the key "resist_<dot_type>_value", the same key pattern
 * that ResistDamageEffect writes, and keeps the configured effect applied to the target while that
 * key exists. The exist flag makes both steps edge-triggered. InnerApply acts only when the key is
 * present and the flag is false. InnerRemove acts only when the key is gone and the flag is true.
 */
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.description;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.character {
	class ResistDamageIfDotEffect : EffectBase {
		bool exist;

		public ResistDamageIfDotEffect(
			Character target, CommonCharacterData caster, string type, string addType,
			Dictionary<string, object> additionParams, string inflictionType, float tickTime
		) : base(target, caster, type, addType, additionParams, inflictionType, tickTime) {

		}

		/// <summary>
		/// Apply runs before remove, and each step needs the opposite flag state and the opposite
		/// key state, so at most one of them changes anything in a single tick.
		/// </summary>
		protected override void OnTick() {
			this.InnerApply();
			this.InnerRemove();
		}

		void InnerApply() {
			if (this.exist) {
				return;
			}

			var cView = this.target;
			var values = this.effectValues;
			if (values.ContainsKey("resist_" + (string)this.additionParams["dot_type"] + "_value")) {
				var effectName = (string)this.additionParams["effect"];
				// The applied effect's caster is built from the target's own sub-character.
				EffectUtil.Apply(cView, new CommonCharacterData(this.target.subCharacter), DataRepo.effectCollection[effectName]);
				this.exist = true;
			}
		}

		void InnerRemove() {
			if (!this.exist) {
				return;
			}

			var cView = this.target;
			var values = this.effectValues;
			if (!values.ContainsKey("resist_" + (string)this.additionParams["dot_type"] + "_value")) {
				var effectName = (string)this.additionParams["effect"];
				EffectUtil.Remove(cView, DataRepo.effectCollection[effectName]);
				this.exist = false;
			}
		}

		protected override void OnApply() {
		}

		/// <summary>
		/// Removes the configured effect whether or not InnerApply ever applied it.
		/// </summary>
		protected override void OnCancel() {
			var effectName = (string)this.additionParams["effect"];
			var cView = this.target;
			EffectUtil.Remove(cView, DataRepo.effectCollection[effectName]);
		}

		public override bool CanApply() {
			return this.target.subCharacter.characterData.canApplyEffects &&
				   !this.target.subCharacter.health.died;
		}
	}
}
