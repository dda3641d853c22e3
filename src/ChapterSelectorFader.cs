/*
 * Runs the chapter selector's entry sequence. A black overlay fades from clear to black; then a
 * new selector object is enabled and the scroll list's CanvasGroup fades from invisible to fully
 * visible. Both fades are driven from Update and share fadeProgress and endFadeCallback, so only
 * one fade can run at a time and starting one resets the other's progress. The list starts hidden
 * and non-interactive, with one cell per save file plus one.
 */
using UnityEngine.UI;
using UnityEngine;

public class ChapterSelectorFader : MonoBehaviour
{
    private float fadeDuration = 0.35f;
    public Image blackImage;
    public LoopScrollRect chapterSelectorScrollRect;
    public GameObject newChapterSelector;

    private float fadeProgress;
    private bool isFadingBlackImage;
    private Color fadeStartColor;
    private Color fadeEndColor;

    private bool isFadingCanvasGroup;
    private float alphaStart;
    private float alphaEnd;

    private delegate void EndFadeCallback();
    private EndFadeCallback endFadeCallback;
    private CanvasGroup scrollCanvasGroup;

    void Awake()
    {
        int chapters = PlayerPrefsUtils.RetrieveSaveFileCount(); 
        // For example, 4 save files give 5 cells.
        chapterSelectorScrollRect.totalCount = chapters+1;

        scrollCanvasGroup = chapterSelectorScrollRect.GetComponent<CanvasGroup>();
        scrollCanvasGroup.interactable = false;
        scrollCanvasGroup.blocksRaycasts = false;
        scrollCanvasGroup.alpha = 0f;
    }
    
    // Update is called once per frame
    void Update()
    {
        // The black-image fade takes priority; the canvas fade waits while it runs.
        if (isFadingBlackImage)
        {
            RunFadeBlackImage();
        }
        else if (isFadingCanvasGroup)
        {
            RunFadeCanvasGroup();
        }
    }

    public void DoFadeOutBlackImage()
    {
        // This fades the overlay to black; SetupChapterSelector then carries the sequence on.
        StartFadeBlackImage (FadeDirection.FADE_IN, SetupChapterSelector);
    }

    public void DoFadeInCanvasGroup()
    {
        // Input is enabled at the start of the fade, before the list is fully visible.
        scrollCanvasGroup.interactable = true;
        scrollCanvasGroup.blocksRaycasts = true;
        StartFadeCanvasGroup (FadeDirection.FADE_IN, null);
    }

    void SetupChapterSelector()
    {
        DoFadeInCanvasGroup();
        newChapterSelector.SetActive(true);
    }

    void StartFadeBlackImage(FadeDirection direction, EndFadeCallback endFade)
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

        fadeProgress = 0f;

        endFadeCallback = endFade;

        isFadingBlackImage = true;
    }

    void RunFadeBlackImage()
    {
        // The colour is applied before progress advances, so the last run uses a progress of at
        // least 1, which Lerp clamps to the exact end colour before the callback fires.
        blackImage.color = Color.Lerp (fadeStartColor, fadeEndColor, fadeProgress);

        if (fadeProgress < 1)
        {
            // With a duration of 0.35 s at 60 fps, each frame adds about 0.048, so a fade takes
            // around 21 frames.
            fadeProgress += Time.deltaTime / fadeDuration;
        }
        else
        {
            // The flag is cleared before the callback, so a callback that starts a new black fade
            // keeps its flag set.
            isFadingBlackImage = false;

            if (endFadeCallback != null)
            {
                endFadeCallback();
            }
        }
    }

    void StartFadeCanvasGroup(FadeDirection direction, EndFadeCallback endFade)
    {
        if (direction == FadeDirection.FADE_IN)
        {
            alphaStart = 0f;
            alphaEnd = 1f;
        }
        else if (direction == FadeDirection.FADE_OUT)
        {
            alphaStart = 1f;
            alphaEnd = 0f;
        }

        fadeProgress = 0f;
        endFadeCallback = endFade;
        isFadingCanvasGroup = true;
    }

    void RunFadeCanvasGroup()
    {
        scrollCanvasGroup.alpha = Mathf.Lerp(alphaStart, alphaEnd, fadeProgress);

        if (fadeProgress < 1)
        {
            fadeProgress += Time.deltaTime/fadeDuration;
        }
        else
        {
            isFadingCanvasGroup = false;
            if (endFadeCallback != null)
            {
                endFadeCallback();
            }
        }
    }
}
