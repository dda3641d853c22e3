/*
 * Stops a character that enters this trigger, optionally changes the character's or the trigger's
 * scale to set facing, snaps the character to the trigger's x, then plays an animation or reports
 * the task finished.
 */
using UnityEngine;

public class CustomCharacterAnimationTrigger : MonoBehaviour {
	public enum CHARACTER_SCALE_ADAPTATION {
		NONE, ADAPT_TRIGGER_TO_CHARACTER_ORIENTATION, FORCE_CHARACTER_TO_ORIENTATION, RESET_SCALE, FORCE_CHARACTER_TO_TRIGGER_ORIENTATION
	};

	/// <summary>
	/// Set per trigger in the inspector; it picks which case of the scale switch runs on entry.
	/// </summary>
	public CHARACTER_SCALE_ADAPTATION ORIENTATION_TYPE;

	public string animationToPlay = "Idle";
	public TriggerElementWithEndPosition triggerElementEndPosition;

	private Vector3 initialCharacterScale = new Vector3(1f,1f,1f);

	private void OnTriggerEnter2D(Collider2D other) {
		switch(ORIENTATION_TYPE) {
		case CHARACTER_SCALE_ADAPTATION.NONE:
			break;
		case CHARACTER_SCALE_ADAPTATION.RESET_SCALE:
			other.GetComponent<CharacterMovement> ().ResetScale ();
			break;
		case CHARACTER_SCALE_ADAPTATION.ADAPT_TRIGGER_TO_CHARACTER_ORIENTATION:
			// Copies the character's scale onto the trigger's parent, so a mirrored character
			// (negative x scale) mirrors the parent too.
			transform.parent.transform.localScale = other.transform.localScale;
			break;
		case CHARACTER_SCALE_ADAPTATION.FORCE_CHARACTER_TO_ORIENTATION:
			other.transform.localScale = initialCharacterScale;
			break;
		case CHARACTER_SCALE_ADAPTATION.FORCE_CHARACTER_TO_TRIGGER_ORIENTATION:
			other.transform.localScale = transform.localScale;
			break;
		}

		// Only x changes; y and z keep the values the character had before it was stopped.
		float yPos = other.transform.position.y;
		other.GetComponent<CharacterMovement>().Stop();
		other.transform.position = new Vector3(transform.position.x, yPos, other.transform.position.z);

		if(triggerElementEndPosition != null) {
			other.GetComponent<CharacterAnimation>().SetEndPositionElement(triggerElementEndPosition);
		}

		if (animationToPlay != "NoAnimation") {
			other.GetComponent<CharacterAnimation>().PlayAnimation(animationToPlay);
		} else {
			other.GetComponent<CharacterActionSelector>().TriggerActionTaskFinished();
		}
	}
}
