/*
 * Every two seconds, a coroutine started from Start emits one particle from each listed particle
 * system and sets it playing. The loop ends after a wait in which the list is found empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BurstController : MonoBehaviour {
    private void Start() {
        StartCoroutine(EmitBursts());
    }

    IEnumerator EmitBursts() {
        while (true) {
            yield return new WaitForSeconds(2f); // Задержка между вспышками

            foreach (ParticleSystem ps in particleSystems) {
                ps.Emit(1);
                ps.Play();
            }

            if (particleSystems.Count <= 0) {
                break;
            }
        }

        yield return null;
    }

    public List<ParticleSystem> particleSystems;
}
