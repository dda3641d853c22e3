/*
 * Drives the brightness screen. Start loads the stored brightness into the slider, finds
 * GammaControl on the MainCamera-tagged object and hides the controls. Slider changes are stored
 * and applied through DoSaveBrightness, while OnBrightnessSliderChange resizes a custom fill bar
 * and its label. Activate and Deactivate fade the CanvasGroup and toggle the controls.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BrightnessMenuController : MonoBehaviour,IContentMobileController {

    public Slider brightnessSlider;
	public Image fillImage;
	public Text brightnessText;

	public GameObject darkButton;
	public GameObject lightButton;
	public Slider slider;
	public GameObject socialComponent;
	
	private GammaControl brightnessControl;

    private CanvasGroup canvasGroup;

    private float SPEED=0.5f, DELAY=0.75f;
    private float brightSlideWidth=548f;
    public ItemContentMobile achievementButton;

    void Awake() {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    } 

	void Start() {
		brightnessControl = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GammaControl>();
		// The stored value is set before the listener is added, so loading it does not trigger a
		// save.
		brightnessSlider.value=PlayerPrefsUtils.RetrieveBrightness();
		brightnessSlider.onValueChanged.AddListener((float a) => {OnValueChangeCheck();});

        if(achievementButton!=null) {
            achievementButton.AddController(this);
        }

        UpdateBrightnessText();
        DisableItems();
	}

	public void OnValueChangeCheck() {
		DoSaveBrightness();
	}

	private void UpdateBrightnessText() {
		// Turns the 0–1 slider position into a percent: 0.456 gives 45.6, which shows as 46%.
		brightnessText.text=Mathf.Round(brightnessSlider.normalizedValue*100).ToString()+"%";
	}
	
	public void DoSaveBrightness(){
		PlayerPrefsUtils.StoreBrightness(brightnessSlider.value);
		print("brightnessControl "+brightnessControl);
		print("brightnessSlider "+brightnessSlider);
		// brightnessControl is assigned in Start, so this must not run before Start.
		brightnessControl.brightnessAmount=brightnessSlider.value;
	}

	public void DoRestoreBrightness() {
		brightnessControl.brightnessAmount=PlayerPrefsUtils.RetrieveBrightness();
		// Setting the slider fires onValueChanged when the value differs, which stores the same
		// value again.
		brightnessSlider.value=brightnessControl.brightnessAmount;
		UpdateBrightnessText();
	}

	public void DoCloseBrightness() {
		
	}

	public void OnBrightnessSliderChange() {
		brightnessControl.brightnessAmount=brightnessSlider.value;
		float normValue=brightnessSlider.normalizedValue;
		// A floor of 0.06 keeps the bar visible: at 0 the width is 548 × 0.06 + 18 = 50.88, and at
		// 1 it is 566.
		if(normValue <0.06f) {
			normValue=0.06f;
		}
		float newWidth=brightSlideWidth*normValue+18f;
		fillImage.rectTransform.sizeDelta=new Vector2(newWidth,fillImage.rectTransform.sizeDelta.y);
		UpdateBrightnessText();
	}

	public void Activate() {
		
		darkButton.gameObject.SetActive(true);
		lightButton.gameObject.SetActive(true);  
        if(socialComponent != null) {
            socialComponent.SetActive(true);
        }     
        slider.interactable = true;
        // Fades in over 0.5 seconds after a 0.75 second delay.
        canvasGroup.DOFade(1f,SPEED).SetDelay(DELAY);


    }

    public void Deactivate() {

        // The controls are disabled only after the fade-out finishes.
        canvasGroup.DOFade(0f,SPEED).OnComplete(DisableItems);

    }

    private void DisableItems() {
        darkButton.gameObject.SetActive(false);
        lightButton.gameObject.SetActive(false);
        slider.interactable = false;

        if (socialComponent != null)
        {
            socialComponent.SetActive(false);
        }
    }

    public void OnClicked(GameObject gameObject) {
        StartMenuItemID itemPressed=gameObject.GetComponent<ItemContentMobile>().itemID;

        // The achievements screen opens only for the achievements item while a connection is
        // reported.
        if(itemPressed == StartMenuItemID.SHOW_ACHIEVEMENTS && InternetConnectionStatus.instance.GetConnection()) {
            GoogleOverlayStatus.isActive = true;
            Social.ShowAchievementsUI();
            Debug.Log("Vamos a mostrar los achievements");
        }
    }

    
}
