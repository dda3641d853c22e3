/*
 * Slides a canvas up so that a focused input field stays above the on-screen keyboard. LateUpdate
 * measures the input rect in top-left screen coordinates using GetScreenRect and offsets the
 * canvas by the keyboard overlap. It then clears inputFieldActive, so the slide lasts only while
 * something keeps setting the flag.
 */
using UnityEngine;

public static class RectTransformExtension {
	public static Rect GetScreenRect( this RectTransform rectTransform, Canvas canvas) {

		Vector3[] corners = new Vector3[4];
		Vector3[] screenCorners = new Vector3[2];
		rectTransform.GetWorldCorners(corners);
		// Camera and world-space canvases project through their worldCamera; overlay canvases pass
		// a null camera.
		if (canvas.renderMode == RenderMode.ScreenSpaceCamera || canvas.renderMode == RenderMode.WorldSpace) {
			// Corner 1 is the top-left corner and corner 3 the bottom-right.
			screenCorners[0] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[1]);
			screenCorners[1] = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, corners[3]);
		} else {
			screenCorners[0] = RectTransformUtility.WorldToScreenPoint(null, corners[1]);
			screenCorners[1] = RectTransformUtility.WorldToScreenPoint(null, corners[3]);
		}
		// Flips y so the origin is at the top-left; the rect's y is then the field's top edge and
		// its height comes out positive.
		screenCorners[0].y = Screen.height - screenCorners[0].y;
		screenCorners[1].y = Screen.height - screenCorners[1].y;
		
		return new Rect(screenCorners[0], screenCorners[1] - screenCorners[0]);
	}
}

public class InputFieldSlideScreen : MonoBehaviour {
	private const float K_BASE_HEIGHT = 160.0f;
	private const float K_BASE_WIDTH = 240.0f;
	public Canvas canvas;
	public bool inputFieldActive;
	public RectTransform slidedCanvasRectTransform;
	public RectTransform inputTextRectTransform;

	void LateUpdate() {
		if (inputFieldActive && TouchScreenKeyboard.visible) {
			slidedCanvasRectTransform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			Rect inputTransformScreenRect = RectTransformExtension.GetScreenRect(inputTextRectTransform, canvas);
		
			float keyboardHeigt = TouchScreenKeyboard.area.height;
			float keyboardHeightPercentageOfScreen = keyboardHeigt / Screen.height;
			// Example: on a 1000 px screen with a 400 px keyboard (0.4), a field top at y 700
			// leaves 0.3 below it, so the overlap is 0.1. A 40 px field then adds 60 px of margin
			// (0.06), giving 0.16.
			float keyboardMarginInScreenPercentage = (Screen.height - inputTransformScreenRect.y) / Screen.height;
			float keyboardOverlapPercentage = keyboardHeightPercentageOfScreen - keyboardMarginInScreenPercentage;
			
			float inputFieldMarginInScreenPercentage = (inputTransformScreenRect.height + (inputTransformScreenRect.height / 2)) / Screen.height;
			keyboardOverlapPercentage += inputFieldMarginInScreenPercentage;
			
			if(keyboardOverlapPercentage > 0) {
				float realScreenToCanvasRelation = 1.5f;
				float screenAspectRatio = (float)(Screen.width) / (float)(Screen.height);
				float currentScreenToCanvasRelation = realScreenToCanvasRelation / screenAspectRatio;
				// For example, an overlap of 0.16 on a screen with aspect ratio 1.5 slides 0.16 ×
				// 160 × (1.5 / 1.5) = 25.6 units up.
				float slideAmount = keyboardOverlapPercentage * K_BASE_HEIGHT * currentScreenToCanvasRelation;
				Vector2 temp = Vector2.zero;
				temp.y = slideAmount;
				slidedCanvasRectTransform.GetComponent<RectTransform>().anchoredPosition = temp;
			} else {
				slidedCanvasRectTransform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			}
		} else {
			slidedCanvasRectTransform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		}
		inputFieldActive = false;
	}
}
