/*
 * Shows this object only when the flow controller's current interlude scene is
 * "RS_BasementFurnaceOn", hiding it for any other scene ID.
 */
using UnityEngine;

public class KidnapperMonstersDen : MonoBehaviour
{
    // ATTRIBUTES

    private FlowController.InterludeSceneInfo currentInterludeInfo;

    private void Awake()
    {
        // Without a flow controller instance the object keeps whatever active state it already
        // has.
        if(FlowController.instance != null)
        {
            currentInterludeInfo = FlowController.instance.GetInterludeInfo();

            string sceneID = currentInterludeInfo.sceneId;
            bool isActive = false;
            switch(sceneID)
            {
                default:
                {
                    isActive = false;
                }break;

                case "RS_BasementFurnaceOn":
                {
                    isActive = true;
                }break;
            }

            this.gameObject.SetActive(isActive);
        }
    }
}
