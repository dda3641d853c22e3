/*
 * Sets this object's local y to the screen's bottom edge in the holder's scaled units; for
 * example, a height of 1080 at scale 2 gives -270.
 */
using UnityEngine;

public class PositionWallElementsHolder : MonoBehaviour {

	public Transform puzzleSceneHolder;

	// Use this for initialization
	void Start () {
		AdjustPosition();
	}
	
	void AdjustPosition() {
		float scale = puzzleSceneHolder.localScale.x;

		float height = (Screen.height / scale) * 0.5f  * -1;
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, height, this.transform.localPosition.z);
	}

}
