/*
 * Singleton that caches a chat panel's width and asks UserInterfaceController to refill the chat
 * whenever a layout change alters that width.
 */
using UnityEngine;

public class ChatWidthController : MonoBehaviour {
	public static ChatWidthController instance;

	public RectTransform panelTransform;
	private float currentWidth;
	private bool isAwaken;

	void Awake(){
		// A second instance leaves isAwaken false, so it ignores resizes and does not become the
		// instance.
		if(FindObjectsOfType(typeof(ChatWidthController))
			.Length>1){
			
		}else{
			instance = this;
			isAwaken = true;
			currentWidth = panelTransform.rect.width;
		}
	}

	void OnRectTransformDimensionsChange(){
		if (!isAwaken) {
			return;
		}

		if (currentWidth != panelTransform.rect.width) {

			currentWidth = panelTransform.rect.width;
			UserInterfaceController.instance.RefillChat ();
		}
	}

	public float GetPanelWidth(){
		return panelTransform.rect.width;
	}
}
