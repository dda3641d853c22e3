/*
 * When a cat's collider enters this trigger, the cat is stopped and lined up with the trigger's x,
 * then it either plays the named animation or reports its action finished.
 */
using UnityEngine;

public class CustomCatAnimationTrigger : MonoBehaviour {

	public string animationToPlay = "Idle";
	public bool resetScale;

	public TriggerElementWithEndPosition triggerElementEndPosition;

	private void OnTriggerEnter2D(Collider2D other) {
		if(resetScale){
			other.GetComponent<CatMovement>().ResetScale();
		}

		other.GetComponent<CatMovement>().Stop();
		other.transform.position = new Vector3(transform.position.x, other.transform.position.y, other.transform.position.z);

		CatAnimation catAnimation = other.GetComponent<CatAnimation>();

		if(triggerElementEndPosition != null) {
			catAnimation.SetEndPositionElement(triggerElementEndPosition);
		}

		// The literal "NoAnimation" means nothing is played and CatActionSelector is told at once
		// that the trigger task finished.
		if (animationToPlay != "NoAnimation") {
			catAnimation.PlayAnimation(animationToPlay);
		} else {
			other.GetComponent<CatActionSelector>().TriggerActionTaskFinished();
		}
	}
}
