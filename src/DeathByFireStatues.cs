/*
 * Starts a fire sound loop on the fire statues animation event and stops it when a SceneEvent of
 * type 2 arrives, keeping the effect ID from the start in between.
 */
using UnityEngine;

public class DeathByFireStatues : MonoBehaviour {

    int loopAudioID;

    void Awake() {
        EventManager.Instance.AddListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
        EventManager.Instance.AddListener<SceneEvent>(OnSceneEvent);
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
            EventManager.Instance.RemoveListener<SceneEvent>(OnSceneEvent);
        }
    }

    private void OnInterludeAnimationEvent(InterludeAnimationEvent e)
    {
        switch (e.eventID)
        {
            case InterludeAnimationEvent.EventID.DEATH_FIRE_STATUES_START_FIRE_LOOP:
                {
                    AudioClip loopFire = (AudioClip)Resources.Load("Sound/Effects/DeathByFire_FireLoop");
                    // Only the latest ID is kept; after a repeated start the earlier loop no
                    // longer has a stored ID.
                    loopAudioID = AudioManager.PlayEffect(loopFire, 2f, true, 1f);
                    break;
                }
        }
    }

    private void OnSceneEvent(SceneEvent e)
    {
        int type = e.type;

        // Other scene event types are ignored.
        switch (type)
        {
            case 2:
                AudioManager.StopEffect(loopAudioID);
                break;
        }
    }
}
