/*
 * Configures its own sprite at load from the current interlude scene: the flush scene enables the
 * renderer and animator, while the exit scene shows the renderer fixed on lastFrame. Any other
 * scene, or a missing FlowController, leaves both as they are. It also forwards sound effect IDs
 * to the shared audio holder.
 */
using UnityEngine;

public class DunesFlushController : MonoBehaviour
{
    FlowController.InterludeSceneInfo currentInterludeInfo;

    public Sprite lastFrame;
    void Awake()
    {
        if(FlowController.instance != null)
        {
            currentInterludeInfo = FlowController.instance.GetInterludeInfo();

            switch(currentInterludeInfo.sceneId)
            {
                case "RS_DunesFlush":
                    GetComponent<SpriteRenderer>().enabled = true;
                    GetComponent<Animator>().enabled = true;
                    break;
                case "RS_DunesExit":
                    GetComponent<SpriteRenderer>().enabled = true;
                    GetComponent<SpriteRenderer>().sprite = lastFrame; 
                    break;
            }
        }
    }

    public void PlaySoundEffect( string soundEffectId )
    {
        GeneralAudioHolder.instance.PlayEffect(soundEffectId, 1f, false, 1f);
    }
}
