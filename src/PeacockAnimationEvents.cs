/*
 * Forwards animation events from this object's clips to the linked InteractiveBird, one method per
 * event, so that clips can reach bird logic on another object.
 */
using UnityEngine;

public class PeacockAnimationEvents : MonoBehaviour {

	public InteractiveBird interactiveBird;

	public void OnWinAnimationEnded() {
		interactiveBird.OnWinAnimationEnded();
	}

	public void OnFeathersExtension() {
		interactiveBird.OnFeathersExtension();
	}

	public void OnFinishedTurning() {
		interactiveBird.OnFinishedTurning();
	}

	public void OnIdleFinished(int idleID) {
		interactiveBird.OnIdleFinished(idleID);
	}

	public void OnFlap() {
		interactiveBird.OnFlap();
	}

	public void OnScream() {
		interactiveBird.OnScream();
	}

	public void OnWalk() {
		interactiveBird.OnWalk();
	}
}
