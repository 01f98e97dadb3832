// Replacement for the TweenPosition tween component, which can't be had here, written from its
// callers: it moves its object's localPosition linearly from `from` to `to` over `duration` seconds
// from the frame it is added, and stands at `to` once that time has passed.
using UnityEngine;

public class TweenPosition : MonoBehaviour {

	public Vector3 from, to;
	public float duration = 1;
	public bool steeperCurves;
	float elapsed;

	public void PlayForward () {
		enabled = true;
	}

	void Update () {
		elapsed += Time.deltaTime;
		transform.localPosition = elapsed >= duration ? to : Vector3.Lerp (from, to, elapsed / duration);
	}
}
