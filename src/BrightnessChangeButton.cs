/*
 * A step button for the brightness slider. DoChange moves the slider by 0.1 times direction, shows
 * the pressed sprite and colour, and has BrightnessMenuController save and apply the value. The
 * roll handlers swap sprites and restore the released colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrightnessChangeButton : MonoBehaviour 
{
	public Slider brightnessSlider;
	public int direction; // 1 Para más brillo, -1 para menos
	public Image backgroundImage;
	public Sprite backgroundImageOnPress;
	public Sprite backgroundImageOnRollOver;
	public Text text;
	public BrightnessMenuController brightnessMenuController;
	private Sprite backgroundImageOnRollOut;
	
	private float AMOUNT=0.1f;
    private Color colorReleased, colorPressed;

    void Awake()
    {
        // Stores the inspector sprite so DoRollOut can put it back.
        backgroundImageOnRollOut = backgroundImage.sprite;
        colorPressed = HexUtility.hexToColor("#125012");
        colorReleased = HexUtility.hexToColor("#33E335");
    }

	public void DoChange() {
		// The Slider clamps the sum to its range, so repeated presses stop at either end.
		brightnessSlider.value += AMOUNT*direction;
		backgroundImage.sprite=backgroundImageOnPress;
        text.color = colorPressed;

        brightnessMenuController.DoSaveBrightness();
	}

	public void DoRollOver() {
		backgroundImage.sprite=backgroundImageOnRollOver;
        text.color = colorReleased;

    }

	public void DoRollOut() {
		backgroundImage.sprite=backgroundImageOnRollOut;
        text.color = colorReleased;
    }

	
}
