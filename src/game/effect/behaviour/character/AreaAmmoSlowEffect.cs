/*
 * Slows enemy bullets by the strongest active power. effectValues under this type holds a
 * dictionary that maps each addType to its power. Apply and cancel update the dictionary and
 * recompute maxPower. Each tick, and once on cancel, every ammo on the enemy bullet layer gets the
 * speed factor max(0, 1 - maxPower).
 */
using System;
using UnityEngine;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using System.Collections.Generic;
using Assets.game.manager;

namespace Assets.game.effect.behaviour.character {
	public class AreaAmmoSlowEffect : EffectBase {
		private float maxPower;

		public AreaAmmoSlowEffect (
			Character target,
			CommonCharacterData caster,
			string type,
			string addType,
			Dictionary<string, object> additionParams,
			string inflictionType,
			float tickTime) 
			: base (target, caster, type, addType, additionParams, inflictionType, tickTime) {

			if (!effectValues.ContainsKey (type)) {
				effectValues.Add (type, new Dictionary<string, object> ());
			}
		}

		protected override void OnApply () {
			// The power is converted to float so the float cast in SetMax can unbox it. A second
			// apply with the same addType replaces the earlier power instead of adding to it.
			ToDict (effectValues [this.type]) [addType] = Convert.ToSingle (additionParams ["power"]);

			SetMax ();
		}

		protected override void OnCancel () {
			ToDict (effectValues [this.type]).Remove (addType);

			SetMax ();

			// The factor is written once more right away, so bullets do not keep the old slow
			// until a later tick. Once the last entry is removed, maxPower is 0 and the factor
			// returns to 1.
			foreach (var item in AmmoManager.collection) {
				if (item.main.layer == Layers.ENEMY_BULLET) {
					item.ammoBehaviour.speedFactor = Mathf.Max (0f, (1f - maxPower));
				}
			}
		}

		protected override void OnTick () {
            // With powers 0.3 and 0.6 active, maxPower is 0.6 and bullets get a factor of 0.4. A
            // power of 1.5 is clamped to a factor of 0.
            foreach (var item in AmmoManager.collection) {
                if (item.main.layer == Layers.ENEMY_BULLET) {
                    item.ammoBehaviour.speedFactor = Mathf.Max(0f, (1f - maxPower));
                }
            }
		}

		/// <summary>
		/// The maximum starts at 0, so zero or negative powers never lower it below 0.
		/// </summary>
		private void SetMax() {
			this.maxPower = 0f;

			foreach (KeyValuePair<string, object> item in ToDict (effectValues [this.type])) {
				float power = (float) item.Value;

				if (maxPower < power) {
					maxPower = power;
				}
			}
		}

		public override bool CanApply() {
			return true;
		}
	}
}
