/*
 * Shows the locusts object in response to two events. One is an interlude animation event for the
 * locusts emerging. The other is the start of the locust battle end room scene, which also plays
 * the end loop and, 2.5 seconds later, announces that the scripted room scene ends. Listeners are
 * added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class LocustsController : MonoBehaviour
{ 
    public GameObject locusts;
    Animator locustsAnimator;

    void Awake()
    {
        // Hidden at start; only the two event handlers below show it.
        locusts.SetActive(false);
        if (EventManager.Instance != null) {
            EventManager.Instance.AddListener<InterludeAnimationEvent>(OnAnimationEvent);
            EventManager.Instance.AddListener<ScriptedRoomSceneStartsEvent>(OnScriptedRoomSceneStarts);
        }
    }

    private void OnDestroy() {
        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnAnimationEvent);
            EventManager.Instance.RemoveListener<ScriptedRoomSceneStartsEvent>(OnScriptedRoomSceneStarts);
        }
    }

    void OnScriptedRoomSceneStarts(ScriptedRoomSceneStartsEvent e) {
        if (e.scriptedRoomSceneID == "RS_LocustBattleEnd") {
            // The Animator is fetched only here, so locustsAnimator stays null until this scene
            // starts.
            locustsAnimator = locusts.GetComponent<Animator>();
            locusts.SetActive(true);
            locustsAnimator.Play("LOCUSTS_Loop_End");
            // Invoke looks the method up by its string name, so renaming DoEndRoomScene requires
            // changing this string too.
            Invoke("DoEndRoomScene", 2.5f);
        }
    }

    void DoEndRoomScene() {
        EventManager.Instance.TriggerEvent(new InterludeAnimationEvent(InterludeAnimationEvent.EventID.IA_RoomScriptedSceneEnds));
    }

    void OnAnimationEvent(InterludeAnimationEvent e) {
        if (e.eventID == InterludeAnimationEvent.EventID.LOCUST_EMERGING) {
            ReleaseTheLocusts();
        }
    }

    void ReleaseTheLocusts() {
        locusts.SetActive(true);
    }
}
