/*
 * Each frame, forwards an Action1 press from the shared InputController to the LoadingController
 * on the same GameObject.
 */
using UnityEngine;

public class LoadingScreenInputHandler : MonoBehaviour
{
    LoadingController loadingController;

    void Start()
    {
        loadingController = GetComponent<LoadingController>();
    }

    // Update is called once per frame
    void Update()
    {
        HandleInput();
    }

    void HandleInput()
    {
        if (InputController.instance.WasPressedInput(InControl.InputControlType.Action1)) {
            loadingController.OnControllerButtonPressed();
        }
    }
}
