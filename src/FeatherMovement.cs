using UnityEngine;

/// <summary>
/// A feather the peacock shoots up the wall: it rises at speed (local units a second) and is gone after lifeTime.
/// The bricks it crosses see it through their trigger (InteractiveBrick.OnTriggerEnter2D).
/// </summary>
public class FeatherMovement : MonoBehaviour {

	public float speed = 150f;
	public float lifeTime = 3f;

	void Start () {
		Destroy(gameObject, lifeTime);
	}

	void Update () {
		transform.localPosition += Vector3.up * speed * Time.deltaTime;
	}
}
