/*
 * On entering its state, queues an InterludeElementsEvent for START_AT_DESK with false. Its other
 * callbacks do nothing.
 */
using UnityEngine;

public class InterludeStartAtDeskBehaviour : StateMachineBehaviour {
    void Awake() {
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        EventManager.Instance.QueueEvent(new InterludeElementsEvent(InterludeElementEventID.START_AT_DESK, false));
    }

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
