/*
 * Starts this object's AudioSource in Awake only for the "DS_DeathByFreeze" scene. Any other scene
 * id, or no FlowController, leaves Play uncalled.
 */
using UnityEngine;

public class FreezeSoundLoopController : MonoBehaviour {
    private AudioSource audioSource;
    private FlowController.InterludeSceneInfo currentInterludeInfo;

    void Awake() {
        if (FlowController.instance != null) {
            currentInterludeInfo = FlowController.instance.GetInterludeInfo();

            switch (currentInterludeInfo.sceneId) {
                case "DS_DeathByFreeze":
                    this.audioSource = this.GetComponent<AudioSource>();
                    this.audioSource.Play();
                    break;
            }
        }
    }
}
