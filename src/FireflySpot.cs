/*
 * A firefly entering this spot is told it arrived, the spot deactivates itself, and the firefly
 * then fades out or in.
 */
using UnityEngine;

public class FireflySpot : MonoBehaviour {
	public bool hasFadeOut;
	private void OnTriggerEnter2D(Collider2D other) {
		other.GetComponent<SteeringBehavior>().ArrivedAtSpot();
		gameObject.SetActive(false);

		FireflyParts fireflyParts = other.GetComponent<FireflyParts>();
		if(hasFadeOut)
			fireflyParts.DoFadeOut();
		else
			fireflyParts.DoFadeIn();


	}
}
