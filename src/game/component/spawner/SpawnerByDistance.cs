/*
 * Spawns copies of a template as this object travels, one each time the accumulated distance
 * reaches spawnViaDistance, gated by a probability check and an optional startFrom distance.
 * Templates whose DestroyScriptBase is marked pooled are drawn from a pool shared by template
 * name, provided the copies are not attached to the parent. Each pooled copy is taken, placed and
 * activated, and its destroy event hands it back to the pool deactivated.
 */
using System.Linq;
using Assets.game.common.pool;
using Assets.game.component.animation;
using Assets.game.component.destroy;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.component.spawner
{
    public class SpawnerByDistance : MonoBehaviour
    {
        public GameObject spawnTemplate;
        public float spawnViaDistance = 1f;
        public float probability = 1f;
        public bool spawnOnAwake = true;
        public bool attachToParent = false;

        private Vector3 lastPosition;
        private float distance = 0;

        public float startFrom = 0;
        private bool startSpawn = false;

        private GameObjectPool goPool;

        private static GameObject InstantiateInner(GameObject spawnTemplate)
        {
            GameObject spawn = Instantiate(spawnTemplate);
            ParticleSystem particles = spawn.GetComponent<ParticleSystem>();
            if (particles != null)
            {
                spawn.AddComponent<StartParticles>();
            }
            return spawn;
        }

        private void Spawn()
        {
            if (spawnTemplate == null || !RandomUtil.Check(probability)) return;
            
            GameObject spawn;
			if (goPool != null) {
				spawn = goPool.Take();
				DestroyScriptBase dsb = spawn.GetComponent<DestroyScriptBase>();
				dsb.pooled = true;
				// DestroyScriptBase clears its handlers after raising onDestroy, so the return
				// hook has to be added again on every take.
				dsb.onDestroy += OnSpawnDestroy;
				spawn.transform.position = transform.position;
				spawn.transform.rotation = transform.rotation;
				spawn.transform.SetParent(!attachToParent ? null : transform);
				spawn.SetActive(true);
			} else {
				spawn = Instantiate(spawnTemplate, transform.position, transform.rotation, 
					!attachToParent ? null : transform);
			}
			// Names the spawn after the template, which for pooled objects is also the pool key.
			spawn.name = spawnTemplate.name;

			AutoChildOrder spawnSortable = spawn.GetComponent<AutoChildOrder>();
			if (spawnSortable != null) spawnSortable.customParent = transform;
        }

        private void Start()
        {
			DestroyScriptBase dsb = spawnTemplate.GetComponent<DestroyScriptBase>();
			if (dsb != null && dsb.pooled && !attachToParent) {
				if (!GlobalGameObjectPool.Exist(spawnTemplate.name)) {
					goPool = new GameObjectPool();
					goPool.SetFactory(() => {
						return InstantiateInner(spawnTemplate);
					});
					GlobalGameObjectPool.AddPool(spawnTemplate.name, goPool);
				} else {
					goPool = GlobalGameObjectPool.GetPool(spawnTemplate.name);
				}
			}

            lastPosition = transform.position;
            if (spawnOnAwake) Spawn();
        }

		private void OnSpawnDestroy(GameObject go) {
			go.SetActive(false);
			goPool.ReturnObj(go);
		}
		
        private void Update()
        {
            distance += Vector3.Distance(transform.position, lastPosition);

            if (distance >= spawnViaDistance)
            {
                // Example with spawnViaDistance 1 and startFrom 3: distance grows past 1 without
                // spawning until it reaches 3.2. Then startSpawn latches, 3.2 % 1 leaves 0.2, and
                // one spawn happens, and after that each further unit spawns again. A frame
                // covering several units still spawns only once.
                if (distance >= startFrom || startSpawn)
                {
                    startSpawn = true;
                    distance %= spawnViaDistance;
                    Spawn();
                }
            }

            lastPosition = transform.position;
        }


    }
}
