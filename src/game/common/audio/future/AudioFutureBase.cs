/*
 * Base for audio futures, exposing the AudioSource they play on; only subclasses can set it.
 */
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.Scripting.APIUpdating;

namespace Assets.game.common.audio.future
{
    public abstract class AudioFutureBase : FutureBehaviour
    {
        public AudioSource audioSource { get; protected set; }
    }
}
