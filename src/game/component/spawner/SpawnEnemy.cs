/*
 * On Start, if RandomUtil.Check(0.3f) passes, spawns one of three enemy names, picked by
 * SpawnUtil.Rnd, near this object.
 */
using Assets.game.util;
using UnityEngine;

namespace Assets.game.component.spawner {
    internal class SpawnEnemy : MonoBehaviour {
        private void Start() {			
			if (RandomUtil.Check(0.3f)) {
				string[] creations = new string[] { "spider", "smallDemon_pistol", "imp_magic_pistol"};
				SpawnUtil.SpawnNear(SpawnUtil.Rnd(creations),21,gameObject.transform.position);
			}					
		}
    }
}
