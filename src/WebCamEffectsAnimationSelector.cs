/*
 * Drives three webcam overlay animators. On enable it replays the foreground and background
 * animations named in Yarn variables when their request flags are set. Each frame it counts down
 * to a noise burst, which plays one of two noise clips with a sound effect and redraws the gap
 * between K_MIN_NOISE_TIME and K_MAX_NOISE_TIME seconds.
 */
using UnityEngine;

public class WebCamEffectsAnimationSelector : MonoBehaviour
{
    public Animator animatorNoise;
    public Animator animatorBackground;
    public Animator animatorForeground;

    private float nextNoiseTime;

    public float K_MIN_NOISE_TIME = 30.0f;
    public float K_MAX_NOISE_TIME = 45.0f;

    void OnEnable()
    {
        CheckRequestedAnimations();

        nextNoiseTime = Random.Range(K_MIN_NOISE_TIME, K_MAX_NOISE_TIME);
    }

    void Update()
    {
        UpdateNoise();
    }

    public void SetBackgroundAnimation(string animationId)
    {
        animatorBackground.Play(animationId, -1, 0f);
    }

    public void SetForegroundAnimation(string animationId)
    {
        animatorForeground.Play(animationId, -1, 0f);
    }

    /// <summary>
    /// WebCamAnimatorStateEvents sets these flags to false when a layer's state exits, so an
    /// animation that has already ended is not replayed here.
    /// </summary>
    private void CheckRequestedAnimations()
    {
        bool foregroundCheck = FlowController.instance.variableStorage.GetValue("$FlagRequestedForeAnimation").AsBool;

        if (foregroundCheck)
        {
            string restoredForegroundAnimation = FlowController.instance.variableStorage.GetValue("$ForeAnimation").AsString;

            animatorForeground.Play(restoredForegroundAnimation, -1, 0f);

            Debug.Log("restoredForegroundAnimation = " + restoredForegroundAnimation);
        }

        bool backgroundCheck = FlowController.instance.variableStorage.GetValue("$FlagRequestedBackAnimation").AsBool;

        if (backgroundCheck)
        {
            string restoredBackgroundAnimation = FlowController.instance.variableStorage.GetValue("$BackAnimation").AsString;

            animatorBackground.Play(restoredBackgroundAnimation, -1, 0f);

            Debug.Log("restoredBackgroundAnimation = " + restoredBackgroundAnimation);
        }
    }

    /// <summary>
    /// Hashed once, so each burst plays its clip by id without a string lookup.
    /// </summary>
    static readonly int kNoiseAnim = Animator.StringToHash("Noise");
    static readonly int kNoiseInverseAnim = Animator.StringToHash("NoiseInverse");

    void UpdateNoise()
    {
        nextNoiseTime -= Time.deltaTime;

        if (nextNoiseTime <= 0.0f)
        {
            DoNoise();

            nextNoiseTime = Random.Range(K_MIN_NOISE_TIME, K_MAX_NOISE_TIME);
        }
    }

    void DoNoise()
    {
        // The integer Random.Range excludes its upper bound, giving 0 or 1 with equal chance.
        int noiseType = Random.Range(0, 2);

        // Noise inverse
        if (noiseType == 0)
        {
            animatorNoise.Play(kNoiseInverseAnim, -1, 0f);

            GeneralAudioHolder.instance.PlayEffect("signal_interference_v3");
        }
        // Noise
        else
        {
            animatorNoise.Play(kNoiseAnim, -1, 0f);

            GeneralAudioHolder.instance.PlayEffect("signal_interference_v3");
        }
    }
}
