/*
 * Fades a firefly's glow, body and light together, and moves its two sprites between the
 * Foreground and Background sorting layers on interlude animation events. Fading out also pauses
 * the FireflyFader pulse, and fading in resumes it.
 */
using UnityEngine;
using DG.Tweening;

public class FireflyParts : MonoBehaviour {
    public SpriteRenderer glow;
    public SpriteRenderer body;
    public Light light;
    public FireflyFader fireflyFader;

    private float originallightIntensity;
    private float SPEED_FADE_OUT = 0.25f;
    private float SPEED_FADE_IN = 1.5f;

    void Start() {
        // Captured once, so fade-in can bring the light back to this intensity and can tell
        // whether it is already there.
        originallightIntensity = light.intensity;

        EventManager.Instance.AddListener<InterludeAnimationEvent>(OnAnimationEvent);
    }

    void OnDestroy() {
        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnAnimationEvent);
        }
    }

    void OnAnimationEvent(InterludeAnimationEvent e) {
        switch (e.eventID) {
            case InterludeAnimationEvent.EventID.FIREFLY_GO_TO_FOREGROUND:
                glow.sortingLayerName = "Foreground";
                body.sortingLayerName = "Foreground";
                break;
            case InterludeAnimationEvent.EventID.FIREFLY_GO_TO_BACKGROUND:
                glow.sortingLayerName = "Background";
                body.sortingLayerName = "Background";
                break;
        }
    }

    public void DoFadeOut() {
        glow.DOFade(0, SPEED_FADE_OUT);
        body.DOFade(0, SPEED_FADE_OUT);
        // Fade-out takes 0.25 s for the sprites and the light, while fade-in takes 1.5 s.
        light.DOIntensity(0, SPEED_FADE_OUT);

        fireflyFader.DoPause();
    }

    public void DoFadeIn() {
        // Light intensity serves as the faded-out marker. While it still equals the original,
        // calls do nothing, so the fades are not replayed and DOContinue is not called. A call
        // made mid-fade, when the intensity differs, does run.
        if (light.intensity != originallightIntensity) {
            glow.DOFade(1, SPEED_FADE_IN);
            body.DOFade(1,  SPEED_FADE_IN);
            light.DOIntensity(originallightIntensity, SPEED_FADE_IN);

            fireflyFader.DOContinue();
        }
    }
}
