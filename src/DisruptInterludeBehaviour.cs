/*
 * Animator state behaviour that runs when its state is entered. It writes a fixed restart position
 * and a transition ID into the dialogue variable storage, so later flow can read where to resume
 * after a disruption.
 */
using UnityEngine;

public class DisruptInterludeBehaviour : StateMachineBehaviour {

    public float initialTransitionID;
    public Vector3 initialPositionAfterDisrupt = new Vector3(-95, -5, 0);

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Skips all three writes when no FlowController instance exists.
        if (FlowController.instance != null) {
            // Only x and y of the position are stored; z is never written.
            FlowController.instance.variableStorage.SetValue("$InterludeDisruptionPositionX", new Yarn.Value(initialPositionAfterDisrupt.x));
            FlowController.instance.variableStorage.SetValue("$InterludeDisruptionPositionY", new Yarn.Value(initialPositionAfterDisrupt.y));
            FlowController.instance.variableStorage.SetValue("$InterludeDisruptionTransitionID", new Yarn.Value(initialTransitionID));
        }
    }
}
