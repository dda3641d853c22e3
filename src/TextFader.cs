/*
 * Makes this object's Text blink. It does nothing until a KillSceneStartEvent arrives, then
 * enables the Text and loops its alpha between minAlpha and 1 while keeping the text's own RGB
 * colour.
 */
using UnityEngine.UI;
using UnityEngine;

public class TextFader : MonoBehaviour
{
    /// <summary>
    /// This is alpha change per second, because it is multiplied by Time.deltaTime. At 1.2, going
    /// from 0 to 1 takes about 0.83 s.
    /// </summary>
    public float alphaStep = 1.2f;
    public float minAlpha;

    private Text textToFade;
    private float currentAlphaValue;
    private bool isFading;
    private bool fadingIn;
    private Color currentColor;

    private void Awake()
    {
        isFading = false;
        // Fading starts fully transparent and rising, so the first fade-in begins at 0 even when
        // minAlpha is higher.
        currentAlphaValue = 0;
        fadingIn = true;
    }

    // Use this for initialization
    private void Start()
    {        
		// The listener is added here and removed in OnDestroy, which first checks that the
		// EventManager instance still exists.
		EventManager.Instance.AddListener<KillSceneStartEvent> (OnKillSceneStartEvent);
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<KillSceneStartEvent>(OnKillSceneStartEvent);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // textToFade is only assigned in DoBlink, and isFading becomes true there too, so Update
        // never reads textToFade before it is set.
        if (isFading)
        {
            if (fadingIn)
            {
                currentAlphaValue += alphaStep * Time.deltaTime;
                if (currentAlphaValue >= 1)
                {
                    currentAlphaValue = 1;
                    fadingIn = false;
                }
            }
            else
            {
                currentAlphaValue -= alphaStep * Time.deltaTime;
                // Example: with minAlpha 0.3 and alphaStep 1.2, each later half-cycle between 0.3
                // and 1 takes about 0.58 s.
                if (currentAlphaValue <= minAlpha)
                {
                    currentAlphaValue = minAlpha;
                    fadingIn = true;
                }
            }

            currentColor = new Color(currentColor.r, currentColor.g, currentColor.b, currentAlphaValue);
            textToFade.color = currentColor;
        }
    }

	private void OnKillSceneStartEvent(KillSceneStartEvent e) {
		// Repeat events are ignored while the blink is already running, so it is not restarted.
		if (isFading == false) {
			DoBlink(true);
		}
	}

    private void DoBlink(bool enable)
    {
        //We first get the reference to the text obtained from the script
        textToFade = GetComponent<Text>();

        // The text's RGB is kept and its alpha is replaced with the current value, which is 0 on
        // the first call, so the text turns on invisible and then fades in.
        currentColor = new Color(textToFade.color.r,
                                    textToFade.color.g,
                                    textToFade.color.b,
                                    currentAlphaValue);

        textToFade.color = currentColor;
        textToFade.enabled = true;
        isFading = enable;
    }
}
