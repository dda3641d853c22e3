/*
 * Plays a looping retro sound between the arcade death's start and finish animation events,
 * keeping the returned effect ID so the finish event can stop it.
 */
using UnityEngine;

public class DeathByArcade : MonoBehaviour
{
    private int loopAudioID;

    private void Awake()
    {
        EventManager.Instance.AddListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
        }
    }

    private void OnInterludeAnimationEvent(InterludeAnimationEvent e)
    {
        switch (e.eventID)
        {
            case InterludeAnimationEvent.EventID.DEATH_ARCADE_START_ARCADE_LOOP:
                AudioClip loopFire = (AudioClip)Resources.Load("Sound/Effects/DeathByArcade_RetroLoop");
                // A second start event overwrites this ID, so finish stops only the latest loop.
                loopAudioID = AudioManager.PlayEffect(loopFire, 2f, true, 1f);
                break;
            case InterludeAnimationEvent.EventID.DEATH_ARCADE_FINISH_ARCADE_LOOP:
                AudioManager.StopEffect(loopAudioID);
                break;
        }
    }
}
