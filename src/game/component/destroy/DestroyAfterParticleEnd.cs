using UnityEngine;

namespace Assets.game.component.destroy
{
    /// <summary>
    /// Removes the object once its particles, children included, have all died out.
    /// </summary>
    class DestroyAfterParticleEnd : DestroyScriptBase
    {
        private ParticleSystem particles;

        void Start()
        {
            particles = GetComponentInChildren<ParticleSystem>();
        }

        void Update()
        {
            if (!particles.IsAlive(true))
            {
                CallDestroy();
                if (!pooled) Destroy(gameObject);
            }
        }
    }
}
