/*
 * Re-arms a hint trigger after 30 seconds of being disabled. When the object named Peacock enters
 * it, the trigger shuts off and BricksController is told, which restarts the wait.
 */
using UnityEngine;

public class PeacockHint : MonoBehaviour {


	BoxCollider2D trigger;
	int timeToEnableTrigger;

	float currentTime;

	void Start () {
		trigger = gameObject.GetComponent<BoxCollider2D>();
		trigger.enabled = false;

		timeToEnableTrigger = 30;
		currentTime = 0;

	}

	void Update () {
		if(!trigger.enabled) {
			currentTime += Time.deltaTime;

			if(currentTime >= timeToEnableTrigger) {
				trigger.enabled = true;
				currentTime = 0;
			}
		}
		
	}

	void OnTriggerEnter2D(Collider2D collision) {
		
		if(collision.name == "Peacock") {
			trigger.enabled = false;
			BricksController.instance.OnPeacockHint();
		}
		
	}

	/// <summary>
	/// Resetting the timer only matters while the trigger is off, because Update counts only then.
	/// </summary>
	public void peacockPressed() {
		currentTime = 0;
	}

}
