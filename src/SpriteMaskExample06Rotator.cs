/*
 * Each frame turns every transform in one array about Z by +10 degrees per second, and every
 * transform in the other array by -10. At 60 fps that is about 0.17 degrees per frame.
 */
using UnityEngine;

public class SpriteMaskExample06Rotator : MonoBehaviour {
	public Transform[] clockwise;
	public Transform[] counterclockwise;

	void Update () {
		float delta = Time.deltaTime * 10;

		for (int i = 0; i < clockwise.Length; ++i)
		{
			clockwise[i].Rotate(0, 0, delta);
		}

		for (int i = 0; i < counterclockwise.Length; ++i)
		{
			counterclockwise[i].Rotate(0, 0, -delta);
		}
	}
}
