/*
 * Plays this object's audio source when the current interlude scene is one of three listed TV
 * scenes. It stops the audio when the room scripted scene ends or when the idle-start event
 * arrives.
 */
using UnityEngine;

public class TVSoundLoopController : MonoBehaviour
{
    AudioSource audioSource;

    FlowController.InterludeSceneInfo currentInterludeInfo;

    void Awake()
    {
        if (FlowController.instance != null)
        {
            currentInterludeInfo = FlowController.instance.GetInterludeInfo();

            switch (currentInterludeInfo.sceneId) {
                case "RS_EnterLivingFromKitchen": 
                case "RS_EnterLivingFromCellar":
                case "RS_TVCrouch":
                    // The AudioSource is fetched only for these scenes; in any other scene
                    // audioSource stays null and the stop handler does nothing.
                    audioSource = GetComponent<AudioSource>();
                    audioSource.Play();
                    break;
            }
        }

        // Subscribes even when no FlowController exists, with no null check on
        // EventManager.Instance, whereas OnDestroy does check it.
        EventManager.Instance.AddListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
    }

    void OnInterludeAnimationEvent(InterludeAnimationEvent e) {
        switch(e.eventID) {
            case InterludeAnimationEvent.EventID.IA_RoomScriptedSceneEnds:
            case InterludeAnimationEvent.EventID.IA_SetJoaoStartIdle:
                if (audioSource != null) {
                    audioSource.Stop();
                }
                break;
        }
    }

    private void OnDestroy()
    {
        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
        }
    }
}
