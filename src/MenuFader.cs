/*
 * Fades a full-screen black image. On Awake it fades from black to clear, and DoFadeOutMenu fades
 * from clear to black, then notifies TrophyController and loads the room scene. Update advances
 * the active fade each frame and runs the stored callback once the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuFader : MonoBehaviour
{
    public Image blackImage;
    private float fadeDuration = 0.35f;
    private bool isFading;
    private float fadeProgress;
    private Color fadeStartColor;
    private Color fadeEndColor;

    private delegate void EndFadeCallback();
    private EndFadeCallback endFadeCallback;

    // Initialization
    void Awake()
    {
        StartFade(FadeDirection.FADE_OUT, null);
    }

    // Cleanup
    void OnDestroy()
    {

    }
		
    // Called every frame
    void Update ()
    {
        if (isFading)
        {
            RunFade();
        }
    }

    public void DoFadeOutMenu()
    {
        StartFade(FadeDirection.FADE_IN, StartGame);
    }

    private void StartGame()
    {
        TrophyController.instance.OnStartGame();

        // Load game scene
        SceneManager.LoadScene((int) Scenes.RoomScene);
    }

    private void StartFade(FadeDirection direction, EndFadeCallback endFade)
    {
        if (direction == FadeDirection.FADE_IN)
        {
            fadeStartColor = Color.clear;
            fadeEndColor = Color.black;
        }
        else if (direction == FadeDirection.FADE_OUT)
        {
            fadeStartColor = Color.black;
            fadeEndColor = Color.clear;
        }
        fadeProgress = 0.0f;

        // Starting a new fade replaces any pending callback. A direction other than the two
        // handled keeps the previous colors.
        endFadeCallback = endFade;

        isFading = true;
    }

    private void RunFade()
    {
        blackImage.color = Color.Lerp(fadeStartColor, fadeEndColor, fadeProgress);

        if (fadeProgress < 1.0f)
        {
            // Each frame adds deltaTime divided by 0.35 s. At 60 fps that is about 0.048 per
            // frame, so progress passes 1 after about 21 frames, and the next frame draws the end
            // color and finishes.
            fadeProgress = fadeProgress + Time.deltaTime/fadeDuration;
        }
        else
        {
            isFading = false;

            if (endFadeCallback != null)
            {
                endFadeCallback();
            }
        }
    }
}
