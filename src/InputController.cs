/*
 * Wraps InControl's active device as a scene-persistent singleton and turns analog stick readings
 * into press, release and direction events. Update stores each stick's value every frame, zeroed
 * inside the dead zone. The stick press and release checks compare those stored values with a
 * fresh reading to find edges. The left stick checks also accept the D-pad; the right stick checks
 * don't.
 */
using UnityEngine;
using InControl;
using System.Linq.Expressions;

public class InputController : MonoBehaviour
{

    public static InputController instance;
    bool debug;

    public enum Direction
    {
        None,//0
        Left,//1
        Right,//2
        Up,//3
        Down,//4
    }

    /// <summary>
    /// This is the dead zone: stick magnitudes below 0.3 are stored as zero. For example, (0.2,
    /// 0.2) has magnitude about 0.28 and counts as centred.
    /// </summary>
    static float MIN_MAG = 0.3f;

    Vector2 previousLeftStickValue = Vector2.zero;
    Vector2 previousRightStickValue = Vector2.zero;

    void Awake()
    {
        // The first copy sets instance and survives scene loads. A later copy is destroyed once an
        // instance exists; if instance is still unset, the copy takes the role.
        if (FindObjectsOfType(typeof(InputController)).Length > 1 && instance != null) {
            if (instance != this) {//a stage may contain extra copies of InputController
                Destroy(gameObject);
            }
        }
        //Destroy the gameobject itself, as we don't want to wipe out the other (original) instance of InputController
        else {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
 
    void UnBlock()
    {
        
    }

    public InputDevice GetDevice()
    {
        return InputManager.ActiveDevice;
    }

    public void Reset()
    {
        previousLeftStickValue = Vector2.zero;
        previousRightStickValue = Vector2.zero;
    }

    public void Update()
    {
        // This snapshot drives edge detection. Stick press checks see a change only when called
        // before this Update runs in the frame, because afterwards the snapshot already holds the
        // current value.
        previousLeftStickValue = instance.GetDevice().LeftStick.Value;
        if (previousLeftStickValue.magnitude < MIN_MAG) {
            previousLeftStickValue = Vector2.zero;
        }

        previousRightStickValue = instance.GetDevice().RightStick.Value;
        if (previousRightStickValue.magnitude < MIN_MAG) {
            previousRightStickValue = Vector2.zero;
        }
    }

    public bool WasPressedLeftStick()
    {
        // A press is the stick leaving the dead zone since the last snapshot, or any D-pad
        // direction pressed this frame.
        return (previousLeftStickValue == Vector2.zero && instance.GetDevice().LeftStick.Value.magnitude > MIN_MAG)
        || InputManager.ActiveDevice.DPadLeft.WasPressed
        || InputManager.ActiveDevice.DPadRight.WasPressed
        || InputManager.ActiveDevice.DPadUp.WasPressed
        || InputManager.ActiveDevice.DPadDown.WasPressed;
    }

    public bool WasReleasedLeftStick()
    {
        // A release is either InControl's own release event or a stored non-zero value whose
        // current reading is exactly zero.
        return instance.GetDevice().LeftStick.WasReleased || (previousLeftStickValue.magnitude > 0 && instance.GetDevice().LeftStick.Value == Vector2.zero);
    }

    public bool WasPressedRightStick()
    {
        return previousRightStickValue == Vector2.zero && instance.GetDevice().RightStick.Value.magnitude > MIN_MAG;
    }

    public bool WasReleasedRightStick()
    {
        return instance.GetDevice().RightStick.WasReleased || (previousRightStickValue.magnitude > 0 && instance.GetDevice().RightStick.Value == Vector2.zero);
    }

    public bool IsPressedLeftStick()
    {
        return (instance.GetDevice().LeftStick.Value.magnitude > MIN_MAG)
        || InputManager.ActiveDevice.DPadLeft.IsPressed
        || InputManager.ActiveDevice.DPadRight.IsPressed
        || InputManager.ActiveDevice.DPadUp.IsPressed
        || InputManager.ActiveDevice.DPadDown.IsPressed;
    }

    public bool IsPressedRightStick()
    {
        return instance.GetDevice().RightStick.Value.magnitude > MIN_MAG;
    }

    public Direction WasPressedDirection(bool checkLeftStickOrRightStick)
    {
        var returnDirection = Direction.None;
        // This is the start threshold: an axis must exceed 0.02 to count, and the largest axis
        // wins. Because the comparisons are strict, ties keep the earlier direction in the order
        // Left, Right, Up, Down.
        var mostPressedAxisValue = 0.02f;
        float leftAxis = 0;
        float rightAxis = 0;
        float upAxis = 0;
        float downAxis = 0;

        if (checkLeftStickOrRightStick) {
            // The left stick is read only on a fresh press, so holding it returns None. The right
            // stick is read on every call.
            if (WasPressedLeftStick()) {
                // Stick and D-pad values are added, so stick left 0.5 plus D-pad left 1 gives 1.5.
                leftAxis = InputManager.ActiveDevice.LeftStickLeft.Value + InputManager.ActiveDevice.DPadLeft.Value;
                rightAxis = InputManager.ActiveDevice.LeftStickRight.Value + InputManager.ActiveDevice.DPadRight.Value;
                upAxis = InputManager.ActiveDevice.LeftStickUp.Value + InputManager.ActiveDevice.DPadUp.Value;
                downAxis = InputManager.ActiveDevice.LeftStickDown.Value + InputManager.ActiveDevice.DPadDown.Value;
            }
        }
        else {
            leftAxis = InputManager.ActiveDevice.RightStickLeft.Value;
            rightAxis = InputManager.ActiveDevice.RightStickRight.Value;
            upAxis = InputManager.ActiveDevice.RightStickUp.Value;
            downAxis = InputManager.ActiveDevice.RightStickDown.Value;
        }

        if (leftAxis > mostPressedAxisValue) {
            returnDirection = Direction.Left;
            mostPressedAxisValue = leftAxis;
        }
        if (rightAxis > mostPressedAxisValue) {
            returnDirection = Direction.Right;
            mostPressedAxisValue = rightAxis;
        }
        if (upAxis > mostPressedAxisValue) {
            returnDirection = Direction.Up;
            mostPressedAxisValue = upAxis;
        }
        if (downAxis > mostPressedAxisValue) {
            returnDirection = Direction.Down;
            mostPressedAxisValue = downAxis;
        }

        if (mostPressedAxisValue < 0.02f) {
            returnDirection = Direction.None;
            mostPressedAxisValue = 0;
        }

        return returnDirection;
    }


    public bool WasPressedInput(InputControlType input)
    {
        return instance.GetDevice().GetControl(input).WasPressed;
    }

    public bool MenuWasPressed()
    {
        return InputManager.ActiveDevice.CommandWasPressed;
    }

    public bool WasReleasedInput(InputControlType input)
    {
        return instance.GetDevice().GetControl(input).WasReleased;
    }

    public float GetValueForInput(InputControlType input)
    {
        return instance.GetDevice().GetControl(input).Value;
    }
}
