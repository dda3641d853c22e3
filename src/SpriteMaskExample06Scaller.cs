/*
 * Pulses the target's scale each frame: x and y move in opposite directions between 0.8 and 1.2
 * along a sine of time, and z is set to 0.
 */
using UnityEngine;

public class SpriteMaskExample06Scaller : MonoBehaviour {
	public Transform target;

	void Update () {
		float scale = Mathf.Sin(Time.time) * 0.2f;

		target.localScale = new Vector3(1 - scale, 1 + scale, 0);
	}
}
