/*
 * Switches which camera drives the view during interludes by turning the guided camera off and the
 * character camera on or off, and records the choice in interactiveControlEnabled. One instance is
 * kept in the static field, and later copies destroy their GameObject.
 */
using UnityEngine;

//script usado para decidir en las interludes cuál de las cámaras es usada
public class InteractiveCameraController : MonoBehaviour
{

    public static InteractiveCameraController instance;

    public bool interactiveControlEnabled;

    public  SmoothCharacterCamera   cameraCharacter;
    public CameraGuided cameraGuided;

    public Transform[] cameraSpots;

    public CameraMouse cameraMouse;

    int currentRoomSpot = 0;

    void Awake()
    {
        // The first instance finds instance null and claims it. Any later one destroys its whole
        // GameObject, not only this component.
        if (FindObjectsOfType(typeof(InteractiveCameraController)).Length > 1 && instance != null)
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
            return;
        }
        else
        {
            instance = this;
        }
    }

    void Update()
    {
        if (interactiveControlEnabled == false)
            return;


    }



    public void TurnOnInteractiveCamera()
    {
        interactiveControlEnabled = true;
        cameraGuided.TurnOff();
        cameraCharacter.TurnOn();
    }

    public void TurnOffInteractiveCamera()
    {
        interactiveControlEnabled = false;
        cameraGuided.TurnOff();
    }


    /// <summary>
    /// Unlike TurnOnInteractiveCamera, this leaves both cameras off while still marking interactive
    /// control as enabled.
    /// </summary>
    public void TurnOnInputMovement()
    {
        interactiveControlEnabled = true;
        cameraGuided.TurnOff();
        cameraCharacter.TurnOff();
    }

    public void TurnOffInputMovement()
    {
        interactiveControlEnabled = false;
        cameraGuided.TurnOff();
        cameraCharacter.TurnOff();
    }
}
