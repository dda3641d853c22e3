/*
 * Queues an InputNameUpdateEvent on every edit: true when the name is non-empty, false when it has
 * been cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputNameScript : MonoBehaviour {

	public void OnValueChanged(string inputName) {
		if(inputName.Length > 0) {
			EventManager.Instance.QueueEvent(new InputNameUpdateEvent(true));
		} else {
			EventManager.Instance.QueueEvent(new InputNameUpdateEvent(false));
		}
	}
}
