// Stand-in for the iTween tweening library's calls (iTween, global namespace): ScaleTo and PunchScale
// on transform.localScale, run by a small MonoBehaviour on the target over game time.
using System;
using UnityEngine;

public static class iTween {
	/// Eases the target's local scale from its current value to scale over time seconds; a new
	/// scale tween on the same object replaces the running one.
	public static void ScaleTo(GameObject target, Vector3 scale, float time) {
		ScaleTween.Of(target).StartScale(scale, time);
	}

	/// Throws the target's local scale out by amount, then springs it back to the original.
	public static void PunchScale(GameObject target, Vector3 amount, float time) {
		ScaleTween.Of(target).StartPunch(amount, time);
	}
}

internal class ScaleTween : MonoBehaviour {
	private bool running;
	private bool punch;
	private Vector3 from;
	private Vector3 to;
	private Vector3 amount;
	private float duration;
	private float elapsed;

	public static ScaleTween Of(GameObject target) {
		ScaleTween tween = target.GetComponent<ScaleTween>();
		return tween != null ? tween : target.AddComponent<ScaleTween>();
	}

	public void StartScale(Vector3 scale, float time) {
		Begin(false, transform.localScale, time);
		to = scale;
	}

	public void StartPunch(Vector3 amount, float time) {
		// A punch over a running punch keeps the rest scale, so repeated punches don't drift.
		Begin(true, running && punch ? from : transform.localScale, time);
		this.amount = amount;
	}

	private void Begin(bool punch, Vector3 from, float time) {
		this.punch = punch;
		this.from = from;
		duration = time;
		elapsed = 0;
		running = true;
	}

	private void Update() {
		if (!running) {
			return;
		}

		elapsed += Time.deltaTime;
		float p = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
		if (p >= 1) {
			running = false;
		}

		if (punch) {
			// Out to the full amount at 1/6 of the time, then a damped swing back to rest.
			float swing = MathF.Sin(3 * MathF.PI * p);
			float damp = p <= 1f / 6f ? 1 : (1 - p) * 6f / 5f;
			transform.localScale = from + amount * (swing * damp);
			if (!running) {
				transform.localScale = from;
			}
		} else {
			// Exponential ease-out, exact at the end.
			float eased = p >= 1 ? 1 : 1 - MathF.Pow(2, -10 * p);
			transform.localScale = from + (to - from) * eased;
		}
	}
}
