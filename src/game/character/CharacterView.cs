/*
 * Builds and drives the scene view of one Character. It follows the character's events to rebuild
 * its sub-character view, weapon, layers and AI controller, ticks effects every frame, and handles
 * death. The constructor subscribes to those events, builds the first view if a sub-character is
 * already equipped, and then creates the effects and head-effect helpers. On death a non-initial
 * sub-character unsubscribes at once, may explode, and three seconds later leaves a corpse and
 * drops the whole view.
 */
using System.Collections.Generic;
using Assets.game.character.behaviour;
using Assets.game.character.controller._base;
using Assets.game.character.controller.ai;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.character.subCharacter._base;
using Assets.game.common;
using Assets.game.component.pointer;
using Assets.game.description;
using Assets.game.effect;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.shooting.ammo._base;
using Assets.game.shooting.explosion._base;
using Assets.game.shooting.model;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.game.character {
	public class CharacterView : ControlLoopBehaviour {


		public SubCharacterBaseView subCharacterView { get; private set; }
		
		public CharacterControllerBase controller { get; set; }
		public RigidBodyBehaviour rigidBodyBehaviour { get; private set; }
		public SurfaceWalkerBehaviour surfaceWalkerBehaviour { get; private set; }
		
		public Character character { get; private set; }

		/// <summary>
		/// Holds the position of the last dropped sub-character view, so the next equipped form
		/// appears in the same place.
		/// </summary>
		private Vector2 lastPosition;

		private readonly EffectsView effectsView;


		private readonly HeadEffects headEffects;
		
		public CharacterView(Character character) {

			this.character = character;

			rigidBodyBehaviour = new RigidBodyBehaviour(this);
			surfaceWalkerBehaviour = new SurfaceWalkerBehaviour(this);
			character.subCharacters.onEquipItem += OnEquipSubCharacter;
			character.subCharacters.onUnEquipItem += OnUnEquipSubCharacter;
			character.weapons.onEquipItem += OnEquipWeaponItem;
			character.onDeath += OnDeath;
			character.changeFaction += OnChangeFaction;
			// This runs before effectsView exists, which is why OnEquipSubCharacter checks
			// effectsView for null.
			if (character.subCharacter != null) {
				OnEquipSubCharacter(character.subCharacter);
			}

			effectsView = new EffectsView(character.effects, this);
			headEffects = new HeadEffects(this);

			LoopOn(Loops.UPDATE, OnUpdate);
		Play();

			// Only the main character shows the effects for replenished life and ammo.
			if (character.main) {
				GEvent.Attach(GEventCaterories.REPLENISH_LIFE, OnReplenishLife,this);
				GEvent.Attach(GEventCaterories.REPLENISH_AMMO, OnReplenishAmmo, this);
			}

		}

		private void OnReplenishAmmo(object obj) {
			if (subCharacterView!=null&&subCharacterView.bodyObj!=null) {
				FXUtil.Create("prefab/FX/ammoAdd", 1, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, 0, subCharacterView.bodyObj);
			}
		}

		private void OnReplenishLife(object o) {
			if (subCharacterView != null && subCharacterView.bodyObj != null) {
				FXUtil.Create("prefab/FX/healAdd", 1, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, 0, subCharacterView.bodyObj);
			}
		}

		private void OnChangeFaction(int oldLayer, int newLayer) {
			subCharacterView.mainObj.layer = newLayer;

		}


		private void OnUpdate() {
			character.effects.Tick(Time.deltaTime);
		}

		private void OnUnEquipSubCharacter(SubCharacter subCharacter) {

			if (character.main) {
				// For the main character, a form-change particle is placed at the old view's
				// position plus the prefab's own offset before that view is dropped.
				GameObject ChangeOfForm = Resources.Load<GameObject>("prefab/particle/ChangeOfForm");
				GameObject am = Object.Instantiate(ChangeOfForm);
				am.name = ChangeOfForm.name;
				am.transform.position = subCharacterView.GetPosition() +
				                        ChangeOfForm.transform.position;
			}
			if (subCharacterView != null) {
				
				lastPosition = subCharacterView.GetPosition();
				subCharacterView.Drop();
			}
			
		}

		private void OnEquipWeaponItem(Weapon weapon) {

			subCharacterView.UpdateWeapon(character.weapons.GetCurrentOrSpecial());
		}

		private void OnEquipSubCharacter(SubCharacter subCharacter) {
		
			// Each equip builds a new view and applies the current weapon, the pointer back to
			// this view, and the faction layers.
			subCharacterView = CharacterFactory.Build(subCharacter);
			
		
	
			subCharacterView.UpdateWeapon(character.weapons.GetCurrentOrSpecial());
			subCharacterView.mainObj.AddComponent<CharacterPointer>().pointer = this;
			subCharacterView.mainObj.layer = character.layer;
			// The body collider gets the ally body layer only when the character is on the ally
			// layer; every other layer gets the enemy body layer.
			subCharacterView.bodyColliderObj.layer = character.layer != Layers.ALLY_COLLIDER ? Layers.BODY_ENEMY_COLLIDER : Layers.BODY_ALLY_COLLIDER;
			subCharacterView.SetPosition(lastPosition);
			subCharacterView.ShowMark(true);
			surfaceWalkerBehaviour.UpdateCharacter();
			subCharacterView.customAnimator.ForceUpdate();
			if (character.main) {
				subCharacterView.SetCharacterLight();
			}

		
			if (effectsView != null) {
				foreach (var a in effectsView.collection.Values) {
					a.UpdateEffectView();
				}
			}



			// An enemy always gets a new AI controller, and any old one is dropped first. A
			// non-main ally gets one only if it has none. The main character gets none here.
			if (character.layer == Layers.ENEMY_COLLIDER) {
				if (controller!=null) {
					controller.Drop();
				}

				controller =  AIFactory.Build(this);
			}

			if (!character.main) {
				if (character.layer == Layers.ALLY_COLLIDER) {
					if (controller == null) {
						controller = AIFactory.Build(this);
					}
				}
			}
		}




		public void SetPosition(Vector2 position) {
			subCharacterView.SetPosition(position);
		}

		public Vector2 GetPosition() {
			return subCharacterView.GetPosition();
		}

		private void CreateCorpse(string name) {
			// Only the last path segment of the prefab name is used. For example, "units/robot"
			// loads "prefab/corpses/robot_corpse".
			var ipn = name.Split('/');
			if (ipn.Length==0) {
				return;
			}
			var objPrefab = ResCache.objects.Load("prefab/corpses/" + ipn[ipn.Length-1] + "_corpse");

			if (objPrefab != null) {
				var go = (GameObject)Object.Instantiate(objPrefab, GetPosition(), Quaternion.identity);
				// The corpse copies the body's x scale, so it faces the same way the character
				// did.
				float scale = subCharacterView.mainObj.transform.localScale.x;
				go.transform.localScale = new Vector3(scale, 1f, 1f);
				SpriteUtil.SetLayerAndOrder(go, SpriteUtil.LAYER_TILE, 200, true);
				DroppableObjectManager.Add(new DroppableGameObject(go));
			}
		}

		private void TryExplode(SubCharacter subCharacter) {
			// Sub-characters with no explosion id skip this.
			if (string.IsNullOrEmpty(subCharacter.characterData.explode)) {
				return;
			}
			ExplosionBase explosion = ExplosionFactory.Build(GetPosition(), DataRepo.explosionCollection[subCharacter.characterData.explode], new CommonCharacterData(subCharacter), 0);
			explosion.Explode();
			DroppableObjectManager.Add(explosion);
		}

		private void OnDeath(SubCharacter last,string dType) {
			controller.Control(false,"death");
			subCharacterView.ShowMark(false);
			subCharacterView.customAnimator.live = false;
			subCharacterView.customAnimator.oneArm = false;
			subCharacterView.customAnimator.run = false;
			subCharacterView.customAnimator.attack = false;
			subCharacterView.collider.enabled = false;
			subCharacterView.bodyColliderObj.SetActive(false);
			subCharacterView.ShowHandsAndWeapon(false);
			SpriteUtil.SetLayerAndOrder(subCharacterView.bodySpriteRenderer, SpriteUtil.LAYER_TILE, 200, true);
			// A boss death kills all enemies and drops every ammo on either bullet layer. It
			// iterates over a copy of AmmoManager.collection.
			if (last.characterData.boss) {
				AIUtils.KillAllEnemy();
				foreach (var a in new List<AmmoBase>(AmmoManager.collection)) {
					if (a.main.layer == Layers.BULLET||(a.main.layer == Layers.ENEMY_BULLET)) {
						a.Drop();
					}
				}
				
			}
			// Only a non-initial sub-character is cleaned up here. It detaches from character
			// events at once, and the corpse and the drop of the whole view wait three seconds.
			if (!last.initial) {
				TryExplode(last);
				Timer.Create(3, ()=> {
					CreateCorpse(last.characterData.prefab);
					Drop();
				},this, true);
				Detach();
			}
		}

		private void Detach() {
			character.weapons.onEquipItem -= OnEquipWeaponItem;
			character.subCharacters.onEquipItem -= OnEquipSubCharacter;
			character.subCharacters.onUnEquipItem -= OnUnEquipSubCharacter;
			character.onDeath -= OnDeath;
			character.changeFaction -= OnChangeFaction;
		}


		/// <summary>
		/// The dropped flag makes repeated calls do nothing. Detach runs first, so no character
		/// event reaches the parts being torn down.
		/// </summary>
		public override void Drop() {
			if (dropped) {
				return;
			}
			Detach();

			rigidBodyBehaviour.Drop();
			surfaceWalkerBehaviour.Drop();
			effectsView.Drop();
			subCharacterView.Drop();

			rigidBodyBehaviour = null;
			surfaceWalkerBehaviour = null;
			controller.Drop();
			controller = null;
			headEffects.Drop();
			base.Drop();

		
		}
	}
}
