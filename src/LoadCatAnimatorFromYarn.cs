/*
 * Chooses the cat's animator controller at Start from a cat name. The name comes from the $plate
 * variable in FlowController's variable storage when both exist, and from debugCat otherwise.
 */
using UnityEngine;

public class LoadCatAnimatorFromYarn : MonoBehaviour
{
    public string debugCat;
    public Animator currentCatAnimator;
    public RuntimeAnimatorController oscarAnimationSet;
    public RuntimeAnimatorController mittensAnimationSet;
    public RuntimeAnimatorController belialAnimationSet;


    private string currentCat;
    // Use this for initialization
    void Start()
    {
        if (FlowController.instance && FlowController.instance.variableStorage)
        {
            currentCat = FlowController.instance.variableStorage.GetValue("$plate").AsString;
        }

        else
        {
            currentCat = debugCat;
        }

        // Only Mittens, Oscar and Belial match; any other name leaves the animator's current
        // controller in place.
        switch (currentCat)
        {
            case "Mittens":
                currentCatAnimator.runtimeAnimatorController = mittensAnimationSet;
                break;
            case "Oscar":
                currentCatAnimator.runtimeAnimatorController = oscarAnimationSet;
                break;
            case "Belial":
                currentCatAnimator.runtimeAnimatorController = belialAnimationSet;
                break;

            default:
                break;
        }
    }
}
