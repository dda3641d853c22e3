/*
 * Opens the chat screen when the player clicks the computer's collider during an interlude. A
 * click turns off gamma control and activates the screen canvas fully transparent. A coroutine
 * then waits several frames before making the canvas opaque, enabling UI interaction and stopping
 * camera input movement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowComputer : MonoBehaviour {
	public Collider2D computerCollider;
	private bool transitioningToChat;
	private int updateCounter;
	private int K_FRAME_DELAY = 12;

	private void Update()
	{
		if (InterludeController.instance && InterludeController.instance.isInterlude) {
			if (Input.GetMouseButtonDown (0)) {
				Vector3 mouseWorldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// The transitioning flag and the active-canvas check stop a second click from
				// starting another transition.
				if (computerCollider.OverlapPoint(mouseWorldPoint) && !transitioningToChat && FlowController.instance && !FlowController.instance.screenCanvasObject.activeInHierarchy)
                  {
                      GammaControl gammaController = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<GammaControl> ();
                      gammaController.enabled = false;
                      FlowController.instance.screenCanvasObject.GetComponent<CanvasGroup>().alpha = 0;
                      FlowController.instance.screenCanvasObject.SetActive (true);
                      transitioningToChat = true;
                      updateCounter = 0;
                      StartCoroutine (EnableChatDelayed ());
                  }
                }
		}
	}

	IEnumerator EnableChatDelayed ()
	{
        // The counter starts at 0 and the loop runs while it is at most 12, so it yields 13 times
        // before finishing.
        while (updateCounter <= K_FRAME_DELAY) {
            updateCounter++;
            yield return new WaitForEndOfFrame();
        }
		transitioningToChat = false;
        FlowController.instance.screenCanvasObject.GetComponent<CanvasGroup>().alpha = 1f;
        UserInterfaceController.instance.EnableInteraction ();
		InteractiveCameraController.instance.TurnOffInputMovement ();
	}
}
