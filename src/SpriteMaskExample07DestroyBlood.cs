using UnityEngine;

public class SpriteMaskExample07DestroyBlood : MonoBehaviour {
	float startTime;

	public SpriteRenderer sr;

	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update () {
		// Fades from opaque to clear over three seconds, then the object destroys itself.
		float alpha = (Time.time - startTime)/3;
		if (alpha > 1) {
			enabled = false;
			Destroy(gameObject);
		} else {
			sr.color = new Color(1,1,1,1-alpha);
		}
	}
}
