/*
 * Runs the samurai whirlwind. On apply it locks the character's movement, hides its hands and
 * weapon, and starts a coroutine that plays the on, loop and off animation phases. The sphere is
 * active only during the loop phase. Each tick injures enemies within the sphere radius. While the
 * sphere is on, glowing ammo that touches it is reflected once. Cancel restores control and
 * visuals, stops the coroutine and clears every animator flag.
 */
using System;
using System.Collections.Generic;
using Assets.game.character;
using Assets.game.character.model;
using Assets.scripts.reactive.core;
using UnityEngine;
using Assets.game.common;
using Assets.game.component.animation;
using Assets.game.effect;
using Assets.game.character.subCharacter;
using Assets.game.character.subCharacter.character;
using Assets.game.shooting.ammo;
using Assets.game.component.pointer;
using TalteRel.unityEngine.utils;
using TalteRel.unityEngine.future;
using TalteRel.common.future;
using Assets.game.util;
using Assets.game.character.controller.ai;
using Color = Assets.game.common.Color;

namespace Assets.game.effect.behaviour.character.samurai {
	class SamuraiWhirlwindEffectView : EffectViewBase {
		/// <summary>
		/// The character's sub-character view must be a SamuraiSubCharacterView, or the cast in the
		/// constructor throws InvalidCastException.
		/// </summary>
		readonly SamuraiSubCharacterView samurai;

		readonly float power;

		IFuture coroutine;

		public SamuraiWhirlwindEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) {
			this.samurai = (SamuraiSubCharacterView)characterView.subCharacterView;
			this.power = Convert.ToSingle(effect.additionParams["power"]);
		}

		protected override void OnApply(EffectBase obj) {
			// OnCancel passes true with the same "immobility" key to release this lock.
			this.characterView.controller.Control(false, "immobility");
			this.characterView.subCharacterView.ShowHandsAndWeapon(false);
			this.coroutine = FutureUtils.Coroutine(this.InnerCoroutine).Run();
		}

		/// <summary>
		/// Reflects each ammo only once: isReflected guards against repeats, and moving the ammo to
		/// the Ammo layer takes it out of the GlowAmmo test on later contacts.
		/// </summary>
		void OnTriggerEnter2D(GameObject gameObject, Collider2D c) {
			if (c.gameObject.layer == (int)Layer.GlowAmmo) {
				var ammo = c.gameObject.GetComponent<AmmoPointer>();
				// Ammo that has already been dropped is ignored.
				if (ammo != null && !ammo.pointer.dropped) {
					var isGlow = c.gameObject.layer == (int)Layer.GlowAmmo;
					var notReflected = !ammo.pointer.ammoBehaviour.isReflected;

					if (isGlow) {
						if (notReflected) {
							ammo.pointer.ammoBehaviour.isReflected = true;
							c.gameObject.layer = (int)Layer.Ammo;
							ammo.pointer.ammoBehaviour.Invert();
						}
					}
				}
			}
		}

		IEnumerator<IFuture> InnerCoroutine() {
			// The loop phase fills whatever time is left after the on and off clips. For example,
			// 5 ticks of 1 s with a 0.5 s on clip and a 0.3 s off clip loop for 4.2 s.
			var allTime = this.effect.tickTime * this.effect.ticksCount;
			var animator = this.characterView.subCharacterView.GetAnimator<SamuraiCustomAnimator>();
			var on = animator.GetLength("skill_on");
			var off = animator.GetLength("skill_off");
			// Each phase sets its flag, forces an animator update so the change shows at once,
			// waits for the phase length, then clears the flag.
			animator.skillOn = true;
			animator.ForceUpdate();
			yield return new WaitFuture(on).Run();
			animator.skillOn = false;
			// The trigger callback is passed only while the sphere is on, so ammo is reflected
			// only during the loop phase.
			this.samurai.SphereOn(this.OnTriggerEnter2D);
			animator.skill = true;
			animator.ForceUpdate();
			yield return new WaitFuture(allTime - on - off).Run();
			animator.skill = false;
			this.samurai.SphereOff();
			animator.skillOff = true;
			animator.ForceUpdate();
			yield return new WaitFuture(off).Run();
			animator.skillOff = false;
		}

		protected override void OnTick(EffectBase obj) {
			// The caster data is rebuilt from the current sub-character on every tick, so damage
			// changes during the whirlwind take effect.
			var caster = new CommonCharacterData(characterView.subCharacterView.subCharacter);
			// Only characters on the EnemyCharacterEnemy layer within the sphere radius of the
			// character are hit.
			var cViews = AIUtils.GetAllNearWithHealth(this.characterView.GetPosition(), this.samurai.sphereRadius, new[] { (int)Layer.EnemyCharacterEnemy });
			foreach (var cView in cViews) {
				// The int cast truncates the damage, e.g. caster damage 30 × power 0.45 = 13.5
				// deals 13.
				cView.character.subCharacter.health.Injure((int)(caster.damage * this.power), "any", false);
			}
		}

		protected override void OnCancel(EffectBase obj) {
			this.characterView.subCharacterView.ShowHandsAndWeapon(true);
			this.samurai.SphereOff();
			this.characterView.controller.Control(true, "immobility");
			// coroutine is null if OnApply never ran.
			if (this.coroutine != null) {
				this.coroutine.Cancel();
			}

			// The flags are cleared because a cancelled coroutine stops before its own resets and
			// could otherwise leave an animation phase on.
			var animator = this.characterView.subCharacterView.GetAnimator<SamuraiCustomAnimator>();
			animator.skill = false;
			animator.skillOff = false;
			animator.skillOn = false;
		}
	}
}
