/*
 * Unity runs Start as a coroutine here: it waits a frame at a time until AppStart.isInit, then
 * registers this section as current and calls Init.
 */
using System.Collections;
using Assets.preloader;
using UnityEngine;

namespace Assets.game.section._base
{
    public abstract class SectionBase : MonoBehaviour
    {
        public static SectionBase current { get; set; }

        IEnumerator Start()
        {
            while (!AppStart.isInit)
                yield return null;

            current = this;
            Init();
        }

        public abstract void Init();
        public abstract void Drop();
    }
}
