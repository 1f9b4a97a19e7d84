/*
 * Applies surface effects to a character while its "SurfaceCollider" child overlaps colliders on
 * the surface layer. UpdateCharacter must run after each new sub-character view to reattach the
 * trigger listener. Each surface entered gets its own 0.1-second timer that applies that surface's
 * effects, and leaving the surface drops the timer.
 */
using System.Collections.Generic;
using Assets.game.character.behaviour._base;
using Assets.game.component;
using Assets.game.description;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.transit;
using UnityEngine;
namespace Assets.game.character.behaviour {
	public class SurfaceWalkerBehaviour : CharacterBehaviourBase {
		private CollisionTransit collisionTransit;
		private readonly Dictionary<Collider2D,Timer> currentSurfaces= new Dictionary<Collider2D, Timer>();

		public SurfaceWalkerBehaviour(CharacterView characterView) : base(characterView) {
	
		}

		public void UpdateCharacter() {

			if (collisionTransit != null) {
				// The listener on the previous view is destroyed so only the current view reports
				// triggers.
				Object.Destroy(collisionTransit);
			}
	
			var surfaceViewGO = characterView.subCharacterView.mainObj.transform.Find("SurfaceCollider");
	
			if (surfaceViewGO != null) {
				var go = surfaceViewGO.gameObject;
				collisionTransit = go.AddComponent<CollisionTransit>();
				go.layer = Layers.SURFACE_WALKER;
				collisionTransit.onTriggerEnter2D = OnTriggerEnter2D;
				collisionTransit.onTriggerExit2D = OnTriggerExit2D;
			}

		}

		private void OnTriggerExit2D(GameObject go, Collider2D collider) {
			if (collider.gameObject.layer == Layers.SURFACE) {
				if (currentSurfaces.ContainsKey(collider)) {
					currentSurfaces[collider].Drop();
					currentSurfaces.Remove(collider);
				}
			}
		}

		private void OnTriggerEnter2D(GameObject go, Collider2D collider) {
			// Characters that cannot take effects, or that fly, start no timers. Exit still
			// removes any timer that already exists.
			if (!characterView.subCharacterView.characterData.canApplyEffects) {
				return;
			}

			if (characterView.character.moveMode== model.MoveMode.Fly) {
				return;
			}

			// Timers are keyed by collider, so a second enter on the same surface does not add a
			// duplicate timer.
			if (currentSurfaces.ContainsKey(collider)) {
				return;
			}

			if (collider.gameObject.layer == Layers.SURFACE) {
				SurfaceEffect sf = collider.GetComponent<SurfaceEffect>();
				var timer = Timer.Create(0.1f, OnEffectTick, sf, this, false);
				currentSurfaces.Add(collider,timer);
			}	
		}

		private void OnEffectTick(object obj) {
			SurfaceEffect surfaceEffect= (SurfaceEffect) obj;
			foreach (var effect in surfaceEffect.effects) {
				// Each effect id is looked up in DataRepo and applied with the surface's creator
				// as the source.
				Assets.game.effect.EffectUtil.Apply(characterView.character, surfaceEffect.creator, DataRepo.effectCollection[effect]);
			}
		}

		public override void Drop() {
			if (dropped) {
				return;
			}

			Object.Destroy(collisionTransit);
			currentSurfaces.Clear();
			base.Drop();
		}
	}
}
