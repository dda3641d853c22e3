/*
 * Starts this object's AudioSource in Awake only when the current interlude scene id is
 * "DS_DeathByFountain" or "RS_EnterFountain". Without a FlowController, or for any other scene,
 * Play is never called.
 */
using UnityEngine;

public class FountainSoundLoopController : MonoBehaviour {
    private AudioSource audioSource;
    private FlowController.InterludeSceneInfo currentInterludeInfo;

    void Awake() {
        if (FlowController.instance != null) {
            currentInterludeInfo = FlowController.instance.GetInterludeInfo();

            switch (currentInterludeInfo.sceneId) {
                case "DS_DeathByFountain":
                case "RS_EnterFountain":
                    this.audioSource = this.GetComponent<AudioSource>();
                    this.audioSource.Play();
                    break;

            }
        }
    }
}
