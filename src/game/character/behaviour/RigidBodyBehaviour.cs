/*
 * Damps a character's 2D rigidbody velocity every frame and applies outside forces to it.
 * AddNonResistanceForce pauses the damping for a set time and then stops the body.
 */
using Assets.game.character.behaviour._base;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
namespace Assets.game.character.behaviour {
	public class RigidBodyBehaviour : CharacterBehaviourBase {
		public RigidBodyBehaviour(CharacterView characterView)
			: base(characterView) {
			this.LoopOn(Loops.UPDATE, Update);
			Play();

		}
		private bool nonResistance;
		public void Update() {
			if (characterView.subCharacterView.rigidbody == null || nonResistance) {
				return;
			}
		
			// The step is a fifth of the current speed, but at least 0.05. At speed 2 it is 0.4,
			// leaving 1.6. At speed 0.1 it is 0.05.
			var v=characterView.subCharacterView.rigidbody.velocity.magnitude/5;
			if (v<0.05f) {
				v = 0.05f;
			}
			characterView.subCharacterView.rigidbody.velocity = Vector2.MoveTowards(characterView.subCharacterView.rigidbody.velocity,Vector2.zero, v);
			// While the controller has lost control to hit_shock or stun, the body is held still.
			if (characterView.controller.CheckLooseControlCause("hit_shock")|| characterView.controller.CheckLooseControlCause("stun")) {
				characterView.subCharacterView.rigidbody.velocity = Vector2.zero;
			}
		}

		public void AddForce(Vector2 velocity, ForceMode2D type) {
			if (characterView.subCharacterView.rigidbody == null) {
				return;
			}
			// Forces apply only when the character data's forceResistance flag is true.
			if (!characterView.subCharacterView.characterData.forceResistance) {
				return;
			}
			characterView.subCharacterView.rigidbody.AddForce(velocity, type);
		}

		public void AddNonResistanceForce(Vector2 velocity, ForceMode2D type, float time) {
			if (characterView.subCharacterView.rigidbody == null) {
				return;
			}
			if (!characterView.subCharacterView.characterData.forceResistance) {
				return;
			}
			nonResistance = true;
			// When the timer ends, damping resumes and the velocity is zeroed.
			Timer.Create(time, () => {
				nonResistance = false;
				characterView.subCharacterView.rigidbody.velocity = Vector2.zero;
			}, this, true);
			characterView.subCharacterView.rigidbody.AddForce(velocity, type);
		}
	
		public override void Drop() {
			if (dropped) {
				return;
			}

			nonResistance = false;
			base.Drop();
		}
	}
}
