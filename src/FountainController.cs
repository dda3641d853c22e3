/*
 * Controls a fountain's three water jets. They start hidden in Awake, and each one appears on its
 * own death-fountain animation event; the centre jet also hides the faucets. When
 * InterludeController's LoadActionSequence queues the start of scripted room scene
 * "RS_FountainExit", the whole fountain object is destroyed.
 */
using UnityEngine;

public class FountainController : MonoBehaviour {
    public GameObject chorroLeft;
    public GameObject chorroCenter;
    public GameObject chorroRight;

    public GameObject faucets;

    public GameObject steamA;
    public GameObject steamB;
    public GameObject steamC;
    public GameObject steamD;


    void Awake () {
        // The jets are hidden here so each shows only once its event arrives; this class never
        // hides them again.
        chorroLeft.SetActive(false);
        chorroCenter.SetActive(false);
        chorroRight.SetActive(false);

        if (EventManager.Instance != null) {
            EventManager.Instance.AddListener<InterludeAnimationEvent>(
                OnInterludeAnimationEvent);
            EventManager.Instance.AddListener<ScriptedRoomSceneStartsEvent>(
                OnScriptedRoomSceneStartsEvent);
        }
    }

    void OnDestroy() {
        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(
                OnInterludeAnimationEvent);
            EventManager.Instance.RemoveListener<ScriptedRoomSceneStartsEvent>(
                OnScriptedRoomSceneStartsEvent);
        }
    }

    void OnInterludeAnimationEvent(InterludeAnimationEvent e) {
        switch (e.eventID) {
            case InterludeAnimationEvent.EventID.DEATH_FOUNTAIN_CHORRO_LEFT:
                chorroLeft.SetActive(true);
                break;
            case InterludeAnimationEvent.EventID.DEATH_FOUNTAIN_CHORRO_CENTER:
                chorroCenter.SetActive(true);
                // Only the centre-jet event deactivates the faucets object.
                faucets.SetActive(false);
                break;
            case InterludeAnimationEvent.EventID.DEATH_FOUNTAIN_CHORRO_RIGHT:
                chorroRight.SetActive(true);
                break;
        }
    }

    void OnScriptedRoomSceneStartsEvent(ScriptedRoomSceneStartsEvent e) {
        // Any other scene id leaves the fountain in place.
        switch (e.scriptedRoomSceneID) {
            case "RS_FountainExit":
                // The listeners are then removed in OnDestroy.
                Destroy(gameObject);
                break;
        }
    }
}
