/*
 * Win page: it blocks other pages and waits for the hourglass animation to end. It then shows TV
 * noise with a looping sound, queues WinContentAnimationsEnded 3 s later and stops the sound 3 s
 * after that.
 */
using UnityEngine;
using UnityEngine.UI;


public class WinContent : MonoBehaviour  , iTeletextContent


{
    public Animator houglassAnimator;
    public Animator noiseAnimator;
    public GameObject TVNoiseGameObject;

    private int loopSoundID;

    void Start()
    {

        TeletextNavigation.instance.isPagesBlockedExceptHome = true;
        TVNoiseGameObject.SetActive(false);
        EventManager.Instance.AddListener<HourglassAnimationEnded>(OnHourglassAnimationEnded);



    }

    /// <summary>
    /// The listener is removed here, since DestroyTVContent does nothing on this page.
    /// </summary>
    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<HourglassAnimationEnded>(OnHourglassAnimationEnded);
        }
    }








    private void OnHourglassAnimationEnded(HourglassAnimationEnded e)
    {
        TVNoiseGameObject.SetActive(true);
        AudioClip audioClip = Resources.Load("Sound/Effects/puzzle_tv_noise") as AudioClip;
        loopSoundID = AudioManager.PlayEffect(audioClip, 1, true, 1f);

        // Timeline from this event: noise at 0 s, WinContentAnimationsEnded at 3 s, sound stopped
        // at 6 s.
        Invoke("OnWinContentEnded", 3f);
    }


    public void OnWinContentEnded()
    {
        EventManager.Instance.QueueEvent(new WinContentAnimationsEnded());


        Invoke("StopLoopSound", 3f);
    }

    private void StopLoopSound()
    {
        AudioManager.StopEffect(loopSoundID);
    }



    public void DestroyTVContent()
    {

    }


}
