/*
 * Activates objectElement whenever any 2D collider enters this object's trigger.
 */
using UnityEngine;

public class ObjectTrigger : MonoBehaviour {

	public GameObject objectElement;

	private void OnTriggerEnter2D(Collider2D other) {
		objectElement.SetActive (true);
	}
}
