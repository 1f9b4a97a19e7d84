/*
 * Turns a weapon model's firing events into visible and audible shots. FireDown and FireUp set a
 * fire flag, and Update passes it to weapon.Fire every frame. The weapon then raises shot,
 * secondary, multi-shot, knockback and shot-end events, which the handlers here answer with
 * sounds, muzzle effects, knockback impulses and new ammo aimed from the fire point toward the
 * crosshair. Sniper-category weapons also get a LineRenderer aiming beam, redrawn every frame from
 * weapon.timeToShotCounter01, with a looping beam sound held as a future. Drop removes every
 * handler, stops the beam loop and cancels that sound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.character.subCharacter;
using Assets.game.common.audio;
using Assets.game.component.animation;
using Assets.game.description.character;
using Assets.game.description.shooting.ammo;
using Assets.game.effect;
using Assets.game.factory;
using Assets.game.shooting.model;
using Assets.game.shooting.weapon._base;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using TalteRel.common;

namespace Assets.game.shooting.weapon
{
	public class RangeWeaponView : WeaponViewBase
	{
		/// <summary>
		/// Held-trigger flag: FireDown sets it, FireUp clears it, and Update passes it to
		/// weapon.Fire every frame.
		/// </summary>
		protected bool fire;
		/// <summary>
		/// Set on each new press and cleared by PlayShotSound once the first-shot sound has played,
		/// so that sound plays at most once per press.
		/// </summary>
		private bool firstShot;

		/// <summary>
		/// Non-null only for weapons in the "sniper" category; DrawSniperBeam returns early without
		/// it.
		/// </summary>
		private readonly LineRenderer sniperBeam;
		/// <summary>
		/// Full beam width, read from the first key of the prefab's width curve; all thickness
		/// changes are fractions of it.
		/// </summary>
		private readonly float sniperBeamThickness;

		private float sniperBeamCurrentThickness;
		private float sniperBeamAlpha;
		private bool sniperBeamVisible;
		/// <summary>
		/// While negative the beam is steady; once it counts up, its integer part gates visibility
		/// (even shows, odd hides), each step lasting 0.05 s at 20 units per second.
		/// </summary>
		private float sniperBeamFlickering;
		public Vector2 sniperBeamDestination { get; set; }

		public bool sniperBeamExist => sniperBeam != null;

		/// <summary>
		/// Exists only for sniper weapons and runs DrawSniperBeam on the UPDATE loop, hence the
		/// null check in Drop.
		/// </summary>
		private readonly LoopTransit loopTransit;

		protected int currentStateDirection;

		/// <summary>
		/// The playing beam sound; while it is non-null, DrawSniperBeam does not start it again.
		/// </summary>
		private IFuture beamFuture;

		public RangeWeaponView(Weapon weapon) : base(weapon)
		{
			// Drop unsubscribes exactly these five handlers, so any new subscription here also
			// needs a removal there.
			weapon.onShot += OnShot;
			weapon.onKnockback += OnKnockback;
			weapon.onSecondaryShot += OnSecondaryShot;
			weapon.onMultiShot += OnMultiShot;
			weapon.onShotEnd += ShotEnd;

			audioPlayer.Play("0", AudioClipHelper.GetRandom(weapon.weaponData.setActiveSound), true);

			if (weapon.weaponData.categories.Contains("sniper"))
			{
				// The "beam" channel loops so the aiming sound lasts until beamFuture is
				// cancelled.
				audioPlayer.AddNewSimpleSource("beam").loop = true;

				var beamObject = Object.Instantiate(Resources.Load<GameObject>("prefab/weapon/SniperBeam"));
				beamObject.transform.SetParent(main.transform);
				sniperBeam = beamObject.GetComponent<LineRenderer>();

				sniperBeam.enabled = false;
				sniperBeam.sortingLayerID = SpriteUtil.LAYER_FX;

				sniperBeamCurrentThickness = sniperBeamThickness = sniperBeam.widthCurve[0].value;

				loopTransit = new LoopTransit();
				loopTransit.LoopOn(Loops.UPDATE, DrawSniperBeam);
			}
		}

		/// <summary>
		/// Primary sounds use channels "0" and "0tail", so the tail plays alongside the main clip.
		/// If firstShot is set but no firstSound is configured, the random branch runs and
		/// firstShot stays set; if randomSound is empty, nothing plays.
		/// </summary>
		protected virtual void PlayShotSound()
		{
			//первый спец
			if (firstShot && !string.IsNullOrEmpty(weapon.weaponData.firstSound))
			{
				firstShot = false;


				var clip = AudioClipHelper.RepoFind(weapon.weaponData.firstSound);
				var clip1 = AudioClipHelper.RepoFind(weapon.weaponData.tailSound);


				var sound = audioPlayer.Play("0", clip);
				var soundTail = audioPlayer.Play("0tail", clip1);
			}
			//выстрел или рандом
			else if (weapon.weaponData.randomSound.Length > 0)
			{
				var tailClip = AudioClipHelper.RepoFind(weapon.weaponData.tailSound);

				var clip = AudioClipHelper.GetRandom(weapon.weaponData.randomSound);
				var sound = audioPlayer.Play("0", clip);
				var soundTail = audioPlayer.Play("0tail", tailClip);
			}
		}

		/// <summary>
		/// Same as the random branch of PlayShotSound, but on channels "1" and "1tail".
		/// </summary>
		protected virtual void PlayShotSoundSecondary()
		{
			//выстрел или рандом
			if (weapon.weaponData.randomSoundSecondarySound.Length > 0)
			{
				var tailClip = AudioClipHelper.RepoFind(weapon.weaponData.tailSecondarySound);

				var clip = AudioClipHelper.GetRandom(weapon.weaponData.randomSoundSecondarySound);
				var sound = audioPlayer.Play("1", clip);
				var soundTail = audioPlayer.Play("1tail", tailClip);
			}
		}

		/// <summary>
		/// Spreads multishotAmount bullets across ±multishotAngle around the aim. With angle 15 and
		/// amount 3, delta is 10 and the offsets are -15+5+10*i, giving -10, 0 and 10 degrees,
		/// truncated to int. With multishotRandomize r &gt; 0, each step is drawn from delta*(1±r)
		/// and each bullet waits a random 0–0.08 s.
		/// </summary>
		private void OnMultiShot(Weapon weapon, AmmoData ammoData)
		{
			PlayShotSound();
			MakeShotEffect(weaponAngle, false);
			var fireAngle = this.weapon.weaponData.multishotAngle * 2;
			var delta = fireAngle / this.weapon.weaponData.multishotAmount;


			for (int i = 0; i < this.weapon.weaponData.multishotAmount; i++)
			{
				var randomizeDeltaAngle = delta;
				float delay = 0;
				if (this.weapon.weaponData.multishotRandomize > 0)
				{
					randomizeDeltaAngle = Random.Range(delta * (1 - this.weapon.weaponData.multishotRandomize),
						delta * (1 + this.weapon.weaponData.multishotRandomize));

					delay = Random.Range(0, 0.08f);
				}
				// Copy of the loop index so each delayed lambda keeps its own value rather than
				// the final one.
				var i1 = i;
				// GetShotAngle runs when the timer fires, so delayed bullets use the crosshair
				// position at that moment.
				Timer.Create(delay, () => CreateBullet(GetShotAngle() + (int)((-this.weapon.weaponData.multishotAngle + randomizeDeltaAngle / 2) +
				                                                              randomizeDeltaAngle * i1), ammoData), this);
			}
		}

		private void OnSecondaryShot(Weapon obj, AmmoData ammoData)
		{
			PlayShotSoundSecondary();
			MakeShotEffect(weaponAngle, true);
			CreateBullet(GetShotAngle(), ammoData);
		}

		private void OnKnockback(Weapon obj)
		{
			// Vector2.left rotated by weaponAngle points opposite to the barrel's +x direction, so
			// the impulse pushes the owner backward with strength knockBack.
			var v = Quaternion.Euler(0, 0, weaponAngle) * (Vector3) Vector2.left;
			EffectUtil.ApplyInstant(weapon.parent.parent,
				new CommonCharacterData(weapon.parent, null),
				"impulse",
				string.Empty,
				"direction", (Vector2) v, "impulse", weapon.weaponData.knockBack);
		}

		/// <summary>
		/// Each hand offset step is worth 3 sorting orders, and the -1 puts the weapon just below
		/// that slot: initOrder 100 with addHand0OrderW1 2 gives 105. Other hand types keep their
		/// current order.
		/// </summary>
		public override void CalcOrder(CharacterStateData state)
		{
			flip = state.flipX;
			currentStateDirection = state.direction;
			if (weapon.weaponData.handType == "range1" || weapon.weaponData.handType == "melee1")
				renderer.SetLayerAndOrder(SpriteUtil.LAYER_OBJECT, initOrder + state.addHand0OrderW1 * 3 - 1);
			else if (weapon.weaponData.handType == "range2")
				renderer.SetLayerAndOrder(SpriteUtil.LAYER_OBJECT, initOrder + state.addHandsOrderW2 * 3 - 1);
		}

		private void ShotEnd(Weapon obj)
		{
			if (obj.weaponData.shotCompleteSound.Length > 0)
				audioPlayer.Play("shot_complete", AudioClipHelper.GetRandom(obj.weaponData.shotCompleteSound));
		}

		/// <summary>
		/// Returns the counter-clockwise angle of the aim vector from +x in [0, 360). Aiming
		/// straight up gives a SignedAngle of -90 and a result of 90; aiming down gives 90 and a
		/// result of 270.
		/// </summary>
		private float GetShotAngle()
		{
			var pos = crosshairPoint - firePoint.transform.position.ToV2();
			var angle = Vector2.SignedAngle(pos, Vector2.right);

			var shotAngle = angle > 0 ? (360 - angle) : -angle;

			return shotAngle;
		}

		private void OnShot(Weapon weapon, AmmoData ammoData)
		{
			PlayShotSound();
			MakeShotEffect(weaponAngle, true);
			CreateBullet(GetShotAngle(), ammoData);
		}

		/// <summary>
		/// Hook for subclasses to change where ammo starts and what it aims at.
		/// </summary>
		protected virtual void SetAmmoPoints(Assets.game.shooting.ammo._base.AmmoBase ammo)
		{
			ammo.SetPoints(firePoint.transform.position, shotPoint.transform.position, crosshairPoint);
		}

		/// <summary>
		/// Scatter is uniform within ±accuracy, and modify_accuracy_value scales it proportionally:
		/// scatter 4 with modifier 0.5 gives ±6. shotEffect is applied once per bullet, so a
		/// multi-shot volley applies it multishotAmount times.
		/// </summary>
		private void CreateBullet(float shotAngle, AmmoData ammoData)
		{
			var commonData = new CommonCharacterData(weapon.parent, this.weapon);
			var scatter = 0f;
			if (this.weapon.weaponData.scatter > 0)
			{
				var accuracy = this.weapon.weaponData.scatter;
				if (this.weapon.parent.parent.effects.effectValues.ContainsKey("modify_accuracy_value"))
				{
					var modifyAccuracy = (float) this.weapon.parent.parent.effects.effectValues["modify_accuracy_value"];
					accuracy += accuracy * modifyAccuracy;
				}

				scatter = Random.Range(-accuracy, accuracy);
			}


			// Tags both the shot effect and the bullet with the owning character.
			var ownerHash = this.weapon.parent.parent.GetHashCode();
			if (this.weapon.weaponData.shotEffect != null)
				EffectUtil.Apply(this.weapon.parent.parent, commonData, this.weapon.weaponData.shotEffect, ownerHash);

			var bullet = AmmoFactory.Build(ammoData, commonData);
			SetAmmoPoints(bullet);
			bullet.damage = commonData.weaponDamage;
			bullet.ownerHash = ownerHash;
			bullet.noWallCollisionTime = 0;

			// Rotating +x by the shot angle plus scatter gives the unit direction handed to the
			// move behaviour under the "vector" key.
			var dm = new Dictionary<string, object> {{"vector", Quaternion.Euler(0, 0, shotAngle + scatter) * Vector3.right}};
			bullet.ammoBehaviour = AmmoBehaviourFactory.Build(bullet, ammoData.moveBehaviourNode, dm);
			bullet.Modify(commonData.passiveEffects);
			bullet.Modify(commonData.globalPassiveEffects);
		}

		/// <summary>
		/// The phase follows timeToShotCounter01 t, and thickness is (1-t) of full. At t = 0 the
		/// sound is cancelled. For 0 &lt; t ≤ 0.5 the beam is steady, starts its sound once, and
		/// alpha is t/0.5 (t = 0.25 gives alpha 0.5 and width 0.75). Above 0.5, width is kept at
		/// least 30% of full (t = 0.9 yields 0.3, not 0.1) and alpha stays at its last value; above
		/// 0.7 it flickers.
		/// </summary>
		private void DrawSniperBeam()
		{
			if (sniperBeam == null)
				return;

			var timeCounter01 = weapon.timeToShotCounter01;
			sniperBeamCurrentThickness = (1 - timeCounter01) * sniperBeamThickness;
			sniperBeamVisible = false;

			if (Mathf.Approximately(timeCounter01, 0))
			{
				if (beamFuture != null)
				{
					beamFuture.Cancel();
					beamFuture = null;
				}
			}
			else if (timeCounter01 > 0 && timeCounter01 <= 0.5f)
			{
				if (beamFuture == null)
				{
					var clip = AudioClipHelper.RepoFind(weapon.weaponData.sniperBeamSound);

					beamFuture = audioPlayer.Play("beam", clip);
				}

				sniperBeamFlickering = -1;
				sniperBeamVisible = true;
				sniperBeamAlpha = timeCounter01 / 0.5f;
			}
			else
			{
				sniperBeamVisible = true;
				if (sniperBeamCurrentThickness < sniperBeamThickness * 0.3f)
				{
					sniperBeamCurrentThickness = sniperBeamThickness * 0.3f;
				}

				if (timeCounter01 > 0.7f)
				{
					sniperBeamFlickering += Time.deltaTime * 20;
				}
				else
				{
					sniperBeamFlickering = -1;
				}
			}

			// Clamps for counter values below zero, where (1-t) exceeds 1.
			if (sniperBeamCurrentThickness > sniperBeamThickness)
				sniperBeamCurrentThickness = sniperBeamThickness;

			if (sniperBeamAlpha > 1)
				sniperBeamAlpha = 1;

			if (sniperBeamAlpha < 0)
				sniperBeamAlpha = 0;

			// The start width is 1.5× the end width, so the beam narrows toward its target.
			sniperBeam.startWidth = sniperBeamCurrentThickness * 1.5f;
			sniperBeam.endWidth = sniperBeamCurrentThickness;

			var c = sniperBeam.material.color;
			sniperBeam.material.color = new Color(c.r, c.g, c.b, sniperBeamAlpha);

			sniperBeam.SetPosition(0, shotPoint.transform.position);

			// The far end snaps when more than 0.3 units from the destination, glides at 1.5
			// units/s between 0.1 and 0.3, and at 1 unit/s below 0.1, so small aim changes move
			// smoothly.
			var endDestination = sniperBeam.GetPosition(1);

			var speed = 0f; // 0 - instant
			var distance = Vector2.Distance(endDestination, sniperBeamDestination);

			if (distance > 0.3f)
			{
				sniperBeam.SetPosition(1, sniperBeamDestination);
			}
			else if (distance > 0.1f)
			{
				speed = 1.5f;
			}
			else if (distance > 0.0f)
			{
				speed = 1f;
			}

			if (speed > 0)
				sniperBeam.SetPosition(1, Vector2.MoveTowards(endDestination, sniperBeamDestination, Time.deltaTime * speed));

			// -1 casts to -1 (steady); 2.4 gives 2 (shown); 3.1 gives 3 (hidden).
			var flickeringInt = (int) sniperBeamFlickering;
			sniperBeam.enabled = sniperBeamVisible && (flickeringInt < 0 || flickeringInt % 2 == 0);
		}

		public override void Update()
		{
			weapon.Fire(fire, Time.deltaTime);
		}

		public override void Reset()
		{
			main.transform.localPosition = Vector3.zero;
			main.transform.localRotation = Quaternion.identity;
			main.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// The crosshair updates on every call, but the animator flag, the empty-magazine click and
		/// firstShot are set only on the press edge, when fire was false.
		/// </summary>
		public override void FireDown(Vector2 crosshair)
		{
			crosshairPoint = crosshair;
			if (!fire)
			{
				var renderAnimator = renderer.GetComponent<Animator>();
				if (renderAnimator != null && renderAnimator.HasParameter("Fire"))
				{
					renderAnimator.SetBool("Fire", true);
				}

				if (weapon.ammoAmount == 0)
				{
					audioPlayer.Play("0", AudioClipHelper.GetRandom(weapon.weaponData.shotEmptySound));
				}

				firstShot = true;
			}

			fire = true;
		}

		/// <summary>
		/// Without a crosshair, it aims one unit from main along weaponAngle.
		/// </summary>
		public override void FireDown()
		{
			var pos = main.transform.position + Quaternion.Euler(0, 0, weaponAngle) * (Vector3) Vector2.right;
			FireDown(pos);
		}

		public override void FireUp()
		{
			if (fire)
			{
				var renderAnimator = renderer.GetComponent<Animator>();
				if (renderAnimator != null && renderAnimator.HasParameter("Fire"))
				{
					renderAnimator.SetBool("Fire", false);
				}
			}

			fire = false;
		}

		public override void Drop()
		{
			// The dropped guard makes repeated Drop calls do nothing.
			if (dropped)
				return;

			if (loopTransit != null)
			{
				loopTransit.Drop();
			}

			weapon.onShot -= OnShot;
			weapon.onKnockback -= OnKnockback;
			weapon.onSecondaryShot -= OnSecondaryShot;
			weapon.onMultiShot -= OnMultiShot;
			weapon.onShotEnd -= ShotEnd;


			if (beamFuture != null)
			{
				beamFuture.Cancel();
				beamFuture = null;
			}

			base.Drop();
		}
	}
}
