/*
 * Swings the target's local position around its start point, reaching plus or minus (max - min) on
 * a sine of time.
 */
using UnityEngine;

public class SpriteMaskExample06Translator : MonoBehaviour {
	public Transform target;

	public Vector2 min;
	public Vector2 max;

	Vector2 basePosition;
	Vector2 deltaPosition;

	void Start () {
		basePosition = target.localPosition;

		deltaPosition = max - min;
	}

	void Update () {
		float scale = Mathf.Sin(Time.time);

		Vector2 p = deltaPosition;
		p.Scale(new Vector2(scale, scale));
		// The Vector2 sum converts to a Vector3 with z = 0, so any z offset the target had is
		// replaced.
		target.localPosition = basePosition + p;
	}
}
