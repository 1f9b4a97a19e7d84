/*
 * Shows a damage-over-time effect on a character by tinting the body sprite by damage type and
 * attaching the effect's particle prefab to the body. Apply and UpdateEffectView rebuild the
 * particle and set the tint. Each tick reapplies the tint. Cancel resets the tint to white and
 * destroys the particle.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.component;
using Assets.game.common;
using Assets.game.util;

namespace Assets.game.effect.behaviour.dot {
	public class DamageOverTimeEffectView : EffectViewBase {
		GameObject particle;

		readonly string damageType;

		public DamageOverTimeEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) {
			this.damageType = (string)effect.additionParams["damage_type"];
		}

		void CreateParticles() {
			// The previous particle is destroyed first, so repeated calls keep at most one
			// instance.
			Object.Destroy(this.particle);
			var path = this.effect.effectData.particleOnCharacter;
			// With no particle path no new particle is made, but the old one has already been
			// removed.
			if (!string.IsNullOrEmpty(path)) {
				var prefab = Resources.Load<GameObject>(path);
				this.particle = GameObject.Instantiate(prefab);
				// The name is copied from the prefab so the instance lacks Unity's "(Clone)"
				// suffix.
				this.particle.name = prefab.name;
				// false keeps the particle's local transform values, so it sits relative to the
				// body.
				this.particle.transform.SetParent(this.characterView.subCharacterView.bodyObj.transform, false);
				var ao = this.particle.GetComponent<AutoChildOrder>();
				if (ao != null) {
					ao.customParent = this.characterView.subCharacterView.bodyObj.transform;
				}
			}
		}

		void EffectColor() {
			var color = UnityEngine.Color.white;
			// Damage types other than fire, cold and acid keep the white default.
			switch (this.damageType) {
				case "fire":
					color = new UnityEngine.Color(1f, 0.5f, 0.5f);
					break;
				case "cold":
					color = new UnityEngine.Color(0.5f, 0.5f, 1f);
					break;
				case "acid":
					color = new UnityEngine.Color(0.5f, 1f, 0.5f);
					break;
			}
			this.characterView.subCharacterView.bodySpriteRenderer.color = color;
		}

		public override void UpdateEffectView() {
			this.EffectColor();
			this.CreateParticles();
		}

		protected override void OnApply(EffectBase obj) {
			this.CreateParticles();
			this.EffectColor();
		}

		protected override void OnTick(EffectBase obj) {
			this.EffectColor();
		}

		protected override void OnCancel(EffectBase obj) {
			this.characterView.subCharacterView.bodySpriteRenderer.color = UnityEngine.Color.white;
			Object.Destroy(this.particle);
		}
	}
}
