/*
 * Keeps a broken-glass overlay Image hidden until the device breaks. If "$deviceBroken" is already
 * true at Awake, the overlay stays as it is; otherwise it is hidden until a DeviceBrokenEvent
 * shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrokenGlassWebcamController : MonoBehaviour {

	private Image spriteRenderer;
	/// <summary>
	/// Set only when the listener is added, so OnDestroy unsubscribes only in that case.
	/// </summary>
	private bool eventAdded;

	void Awake () {
		spriteRenderer = gameObject.GetComponent<Image>();
		if (FlowController.instance != null) {
			if(FlowController.instance.variableStorage.GetValue("$deviceBroken").AsBool){

			}
			else{

				spriteRenderer.enabled = false;
				eventAdded = true;
				EventManager.Instance.AddListener<DeviceBrokenEvent>(OnDeviceBroken);

			}
		}
	}

	void OnDestroy() {
		if (eventAdded && EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<DeviceBrokenEvent>(OnDeviceBroken);
		}
	}

	void OnDeviceBroken(DeviceBrokenEvent e){

		spriteRenderer.enabled = true;
	}
}
