/*
 * Closes the computer screen, gives input back to the camera and disables UI interaction, but only
 * when the active scene has build index 12.
 */
using UnityEngine;

public class ShowInterlude : MonoBehaviour {

    /// <summary>
    /// Instance wrapper around the static method, so it can be called through a component
    /// reference.
    /// </summary>
    public void DisableComputer() {
        DoShowInterlude();
    }

    public static void DoShowInterlude() {
        int sceneIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;

        if(sceneIndex == 12) { 
            InteractiveCameraController.instance.TurnOnInputMovement();       
            UserInterfaceController.instance.DisableInteraction ();       
            FlowController.instance.screenCanvasObject.SetActive(false);
        }
    }
}
