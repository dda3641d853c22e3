/*
 * Each time the object is enabled, gives its Canvas the camera on the object tagged DebugCamera.
 * It can also move the canvas to the UserInterface layer.
 */
using UnityEngine;

public class LoadDebugCamera : MonoBehaviour
{
    public bool isUserInterface;

    void OnEnable()
    {
        // An object tagged DebugCamera with a Camera must exist, because the result is not checked
        // for null.
        Camera newCamera = GameObject.FindGameObjectWithTag("DebugCamera").GetComponent<Camera>();

        Canvas canvas = GetComponent<Canvas>();
        canvas.worldCamera = newCamera;
        if (isUserInterface)
        {
            canvas.sortingLayerName = "UserInterface";
            canvas.planeDistance = 10;
        }
    }
}
