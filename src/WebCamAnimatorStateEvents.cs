/*
 * When the Animator leaves a state carrying this behaviour, it sets to false the Yarn variable
 * that marks a back or fore animation as requested, chosen by layer.
 */
using UnityEngine;
using UnityEngine.Events;
using Yarn.Unity;
public class WebCamAnimatorStateEvents : StateMachineBehaviour
{
    public enum AnimationLayer
    {
        BACK,
        FORE
    }

    public AnimationLayer layer;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        string layerFlag = (layer == AnimationLayer.BACK) ? "$FlagRequestedBackAnimation" : "$FlagRequestedForeAnimation";

        FlowController.instance.variableStorage.SetValue(layerFlag, new Yarn.Value(false));
    }
}
