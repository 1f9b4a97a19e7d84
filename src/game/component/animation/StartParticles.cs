/*
 * Turns off play-on-awake for its particle system and instead plays it, with its children, each
 * time the object is enabled.
 */
using UnityEngine;

namespace Assets.game.component.animation
{
    [RequireComponent(typeof(ParticleSystem))]
    class StartParticles : MonoBehaviour
    {
        private ParticleSystem ps;
        void Awake()
        {
            ps = GetComponent<ParticleSystem>();
            var main = ps.main;
            main.playOnAwake = false;
        }
        void OnEnable()
        {
            ps.Play(true);
        }
    }
}
