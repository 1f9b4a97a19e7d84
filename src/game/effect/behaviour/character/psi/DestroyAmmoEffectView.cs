/*
 * On apply, spawns a ripple effect at the character and drops each ammo in AmmoManager.collection
 * that belongs to another layer and lies within range of the character. Cancel destroys the ripple
 * object.
 */
using System;
using Assets.game.character;
using Assets.game.common;
using Assets.game.manager;
using Assets.game.shooting.ammo._base;
using UnityEngine;

namespace Assets.game.effect.behaviour.character.psi {
	class DestroyAmmoEffectView : EffectViewBase {
		float range;
		GameObject fxObj;

		public DestroyAmmoEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) {
			// range is read once; a missing key throws.
			this.range = Convert.ToSingle(effect.additionParams["range"]);
		}

		protected override void OnApply(EffectBase obj) {
			this.fxObj = GameObject.Instantiate(ResCache.fx.Load("prefab/FX/ripple/RippleFX"), characterView.GetPosition(), Quaternion.identity);
			var position = this.characterView.GetPosition();
			foreach (AmmoBase ammoBehaviour in AmmoManager.collection) {
				// Ammo from the character's own layer is skipped, so only opposing shots are
				// dropped.
				if (ammoBehaviour.ownerLayer != this.characterView.character.layer) {
					// The test is inclusive and in 2D: ammo exactly range units away is dropped,
					// and any z offset is ignored.
					if (Vector2.Distance(position, ammoBehaviour.main.transform.position) <= this.range) {
						ammoBehaviour.Drop();
					}
				}
			}
		}

		protected override void OnTick(EffectBase obj) {
		}

		protected override void OnCancel(EffectBase obj) {
			GameObject.Destroy(this.fxObj);
		}
	}
}
