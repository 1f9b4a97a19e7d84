/*
 * Blackboard shared by a controller, its phases and their actions: the character, its target and
 * owner, the walker, the facing direction and the start location. Writes to currentDirection go
 * through a simple lock. Once an object takes it with LockCalculateDirection, the Set methods
 * ignore calls from every other locker until the holder releases it.
 */
using Assets.game.character.controller.ai._base;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.aiData {
	public class AIWorkObject {
		public AIWorkObject() {
		}

		public CharacterView target { get; set; }
		public CharacterView self { get; set; }
		public AStartWalker walker { get; set; }
		public Vector2 currentDirection { get; set; }
		public Vector2 startLocation { get; set; }
		public CharacterView owner { get; set; }

		public bool killOnFormChange { get; set; }

		public object calculatetDirectionObject { get; private set; }

		/// <summary>
		/// Taking the lock succeeds only when nobody holds it, so a second locker is ignored, not
		/// queued. Releasing it only works for the current holder.
		/// </summary>
		public void LockCalculateDirection(object locker, bool lockState) {
			if(lockState) {
				if(calculatetDirectionObject == null) calculatetDirectionObject = locker;
			} else {
				if(calculatetDirectionObject == locker) calculatetDirectionObject = null;
			}
		}

		public void SetDirection(object locker, Vector2 direction) {
			if(calculatetDirectionObject != null && calculatetDirectionObject != locker) return;
			this.currentDirection = direction;
		}

		/// <summary>
		/// Without slerp the direction is the raw, unnormalised offset to the target. With slerp it
		/// moves toward that offset by 20 × deltaTime per call, about a third of the way at 60 fps
		/// (0.0167 × 20 ≈ 0.33). A null target leaves it unchanged.
		/// </summary>
		public void SetCurrentDirectionToTarget(object locker, bool slerp = false) {
			if(calculatetDirectionObject != null && calculatetDirectionObject != locker) return;
			if(target != null) {
				if(slerp) {
					var v2_2 = target.GetPosition() - self.GetPosition();
					currentDirection = Vector3.Slerp(currentDirection, v2_2, 20 * Time.deltaTime);
				} else {
					currentDirection = target.GetPosition() - self.GetPosition();
				}
			}
		}

		/// <summary>
		/// The slerp branch aims from the weapon root and normalises. The other branch uses body
		/// positions, the same as SetCurrentDirectionToTarget.
		/// </summary>
		public void SetCurrentWeaponDirectionToTarget(object locker, bool slerp = false) {
			if(calculatetDirectionObject != null && calculatetDirectionObject != locker) return;
			if(target != null) {
				if(slerp) {
					var v2_2 = (target.GetPosition() - self.subCharacterView.weaponRoot.transform.position.ToV2()).normalized;
					currentDirection = Vector3.Slerp(currentDirection, v2_2, 20 * Time.deltaTime);
				} else {
					currentDirection = target.GetPosition() - self.GetPosition();
				}
			}
		}

		public void SetCurrentDirectionToOwner(object locker, bool slerp = false) {
			if(calculatetDirectionObject != null && calculatetDirectionObject != locker) return;
			if(owner != null) {
				if(slerp) {
					var v2_2 = owner.GetPosition() - self.GetPosition();
					currentDirection = Vector3.Slerp(currentDirection, v2_2, 20 * Time.deltaTime);
				} else {
					currentDirection = owner.GetPosition() - self.GetPosition();
				}
			}
		}
	}
}
