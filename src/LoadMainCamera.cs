/*
 * Each time the object is enabled, either links its Canvas to the camera tagged MainCamera or
 * switches it to Screen Space - Overlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainCamera : MonoBehaviour
{
    public bool isUserInterface;
    [Header("If true, canvas is below objects")]
	public bool linkCamera;

    void OnEnable()
    {
        Canvas canvas = GetComponent<Canvas>();

        // With linkCamera set, the render mode is left as configured. Without it, overlay mode
        // ignores worldCamera.
        if (linkCamera) {
            Camera newCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

            canvas.worldCamera = newCamera;
        } else {
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }

        // This applies in both branches, after the camera choice.
        if (isUserInterface)
        {
            canvas.sortingLayerName = "UserInterface";
            canvas.planeDistance = 10;
        }
    }
}
