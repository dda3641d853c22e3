/*
 * Each frame, checks whether the Action1 control was released and, if so, tells the stats view to
 * continue. With no InputController instance, it does nothing.
 */
using InControl;
using UnityEngine;

public class StatsScreenInputHandler : MonoBehaviour
{
    public StatsViewController statsViewController;

    // Update is called once per frame
    void Update()
    {
        HandleInput();
    }

    void HandleInput()
    {
        // Handle confirm input
        if (InputController.instance != null && InputController.instance.WasReleasedInput(InputControlType.Action1))
        {
            statsViewController.ContinueButtonPressed();
        }
    }

}
