using UnityEngine;
using InControl;

/// <summary>
/// The compass of the map puzzle (puzzle 13): the rule (ROTATOR_ID.RULE) and the inner ring, the corona
/// (ROTATOR_ID.CIRCLE), turn around the same centre. The ring rides on the rule: turning the rule carries the ring
/// along by as much, turning the ring moves the ring alone. coronaInteriorRotation is the ring's angle on screen
/// (0 to 360, in steps of 11.25), which PuzzleCompassController wants at 0 for every heading: each heading takes the
/// rule to it, then the ring back to 0.
/// The gamepad turns them one step at a time (RotatorController.AddExternalRotation): left and right on the left
/// stick or d-pad turn the rule, the bumpers turn the ring, Action1 presses the centre button.
/// </summary>
public class CompassController : MonoBehaviour
{
    public RotatorController ruleRotator;
    public RotatorController circleRotator;
    public Transform interiorCircleHolder;
    public float coronaInteriorRotation;

    private const float STEP = 11.25f;
    private float ruleRotation;
    private float ringOverRule;

    void Start()
    {
        EventManager.Instance.AddListener<RotatorEvent>(OnRotatorEvent);
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<RotatorEvent>(OnRotatorEvent);
        }
    }

    void OnRotatorEvent(RotatorEvent e)
    {
        if (e.senderID == ROTATOR_ID.RULE)
        {
            ruleRotation = e.angleDestination;
            coronaInteriorRotation = Wrap(ruleRotation + ringOverRule);
            interiorCircleHolder.rotation = Quaternion.Euler(0, 0, coronaInteriorRotation);
            circleRotator.SetExternalAngle(coronaInteriorRotation);
        }
        else
        {
            coronaInteriorRotation = Wrap(e.angleDestination);
            ringOverRule = coronaInteriorRotation - ruleRotation;
        }
    }

    static float Wrap(float angle)
    {
        return ((angle % 360f) + 360f) % 360f;
    }

    void Update()
    {
        if (PuzzleCompassController.instance.isBlocked || (WarningExit.instance != null && WarningExit.instance.isShow))
        {
            return;
        }

        if (InputController.instance.WasPressedLeftStick())
        {
            InputController.Direction dir = InputController.instance.WasPressedDirection(true);
            if (dir == InputController.Direction.Left)
            {
                ruleRotator.AddExternalRotation(STEP);
            }
            else if (dir == InputController.Direction.Right)
            {
                ruleRotator.AddExternalRotation(-STEP);
            }
        }

        if (InputController.instance.WasPressedInput(InputControlType.LeftBumper))
        {
            circleRotator.AddExternalRotation(STEP);
        }
        else if (InputController.instance.WasPressedInput(InputControlType.RightBumper))
        {
            circleRotator.AddExternalRotation(-STEP);
        }

        if (InputController.instance.WasPressedInput(InputControlType.Action1))
        {
            PuzzleCompassController.instance.OnClickActionButton();
        }
    }
}
