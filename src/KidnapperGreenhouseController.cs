/*
 * Runs the kidnapper appearances in a rooftop greenhouse sequence, driven entirely by events.
 * Scripted scene starts enable the spot objects and, for one scene, allow a later change to the
 * player character's walking type. Each OnScreenAppearing event either places the kidnapper at a
 * fixed spot, shows a waiting animation and then starts him running, or fades him out and hides
 * him. Update moves him along x only while isKidnapperRunning is true, and always in whole local
 * units.
 */
using DG.Tweening;
using UA2.Event;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Says which spot the kidnapper appears at, or that he has reached the far limit and should fade
/// away; OnScreenAppearingEvent handles each value.
/// </summary>
public enum OnScreenAppearingType
{
    RIGHT_GREENHOUSE,
    OUTSIDE_GREENHOUSE,
    EXTERNAL_LIMIT_GREENHOUSE
}

/// <summary>
/// Event carrying the appearing type, which is fixed when the event is constructed because its
/// setter is private.
/// </summary>
public class OnScreenAppearing : GameStandardEvent
{
    public OnScreenAppearingType type { get; private set; }

    public OnScreenAppearing(OnScreenAppearingType type)
    {
        this.type = type;
    }
}

public class KidnapperGreenhouseController : MonoBehaviour
{
    // Sprite Objects
    public GameObject kidnapperGameObject;
    public SpriteRenderer kidnapperImage;

    // Spot Spawners
    public GameObject kidnapperSpotRightGreenhouse;
    public GameObject kidnapperSpotOutsideGreenhouse;

    // Movement
    private Vector3 rightGreenhousePosition;
    private Vector3 outsideGreenhousePosition;
    /// <summary>
    /// Horizontal speed in local units per second; Update multiplies it by the capped frame time
    /// and by the orientation.
    /// </summary>
    private float KIDNAPPER_SPEED = 110f;
    private int KIDNAPPER_ORIENTATION = -1; // -1 left, 1 right
    private bool isKidnapperRunning;
    private Transform kidnapperTransform;
    public Animator kidnapperAnimator;

    // Helpers
    private float speedCounterX;
    private int h;
    
    // Other properties
    private float SPEED_ALPHA = 1f;

    public GameObject firstFloor;

    // Config
    public ElementsController elementsController;

    public CharacterMovement characterMovement;
    /// <summary>
    /// Set only by the moon contemplation scene, and it gates the walking type change in
    /// OnInterludeAnimationEvent.
    /// </summary>
    private bool changeWalkingType;

    private void Awake()
    {
        // Movement
        kidnapperTransform = kidnapperGameObject.transform;
        // The kidnapper and both spots start hidden and are shown only by the scene and appearing
        // events.
        kidnapperGameObject.SetActive(false);

        // Spot Spawner
        kidnapperSpotRightGreenhouse.SetActive(false);
        kidnapperSpotOutsideGreenhouse.SetActive(false);
    }

    void Start()
    {
        rightGreenhousePosition = new Vector3(110f, -12.0f, 0f);
        outsideGreenhousePosition = new Vector3(-138f, -12f, 0f);

        // Listeners are registered here and removed in OnDestroy, where removal is skipped if the
        // manager instance no longer exists.
        EventManager.Instance.AddListener<OnScreenAppearing>(OnScreenAppearingEvent);
        EventManager.Instance.AddListener<ScriptedRoomSceneStartsEvent>(OnScriptedRoomSceneStartsEvent);
        EventManager.Instance.AddListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<OnScreenAppearing>(OnScreenAppearingEvent);
            EventManager.Instance.RemoveListener<ScriptedRoomSceneStartsEvent>(OnScriptedRoomSceneStartsEvent);
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
        }
    }

    private void Update()
    {
        if (isKidnapperRunning)
        {
            // Frame time is capped at 0.048 s, so one long frame moves him at most 110 × 0.048 =
            // 5.28 units.
            float deltaTime = Mathf.Min(Time.deltaTime, 0.048f);
            int kidnapperX = (int)kidnapperTransform.localPosition.x;
            // The step is added to the carried fraction and split into its whole part h and a
            // remainder: at 0.016 s facing left, −1.76 gives h = −1 and keeps −0.76, then −0.76 −
            // 1.76 = −2.52 gives h = −2 and keeps −0.52.
            speedCounterX += KIDNAPPER_SPEED * deltaTime * KIDNAPPER_ORIENTATION;
            h = (int)speedCounterX;
            speedCounterX -= h;
            kidnapperX += h;
            kidnapperTransform.localPosition = new Vector3(kidnapperX, kidnapperTransform.localPosition.y, 0);
        }
        
    }

    private void OnInterludeAnimationEvent(InterludeAnimationEvent e)
    {
        if (e.eventID == InterludeAnimationEvent.EventID.STOP_GIOCONDO_WALK)
        {
            if (changeWalkingType)
            {
                characterMovement.SetMovementType(MovementType.WalkLookAround);
            }
        }
    }

    private void OnScriptedRoomSceneStartsEvent(ScriptedRoomSceneStartsEvent e)
    {
        // Scene IDs not listed here leave the spots, floor and walking flag unchanged.
        switch (e.scriptedRoomSceneID)
        {
            // Rooftop persecution and fall
            case "RS_RooftopPersecutionAndFall":
                kidnapperSpotRightGreenhouse.SetActive(true);
                kidnapperSpotOutsideGreenhouse.SetActive(true);
                firstFloor.SetActive(false);
                break;

            // Rooftop persecution and moon contemplation
            case "RS_RooftopPersecutionAndMoonContemplation":
                changeWalkingType = true;
                kidnapperSpotRightGreenhouse.SetActive(true);
                elementsController.ConfigureElementsForSequenceID("RS_RooftopPersecutionAndMoonContemplation");
                break;
        }
        
    }

    private void OnScreenAppearingEvent(OnScreenAppearing e)
    {
        switch(e.type)
        {
            case OnScreenAppearingType.RIGHT_GREENHOUSE:
                // Setup position
                kidnapperGameObject.transform.localPosition = rightGreenhousePosition;

                // Activate Object
                kidnapperGameObject.SetActive(true);
                
                // Set Up Running
                isKidnapperRunning = false;

                // Show 'waiting' image
                kidnapperAnimator.Play("KIDNAPPER_Waiting");
                // He waits 2.5 s before running from the right spot, while the outside spot uses a
                // shorter 1.5 s wait.
                DOVirtual.DelayedCall(2.5f, () => {
                    kidnapperAnimator.Play("KIDNAPPER_Running");
                    isKidnapperRunning = true;
                });
                break;

            case OnScreenAppearingType.OUTSIDE_GREENHOUSE:
                // Setup position
                kidnapperGameObject.transform.localPosition = outsideGreenhousePosition;

                // Activate Object
                kidnapperGameObject.SetActive(true);
                
                // Set Up Running
                isKidnapperRunning = false;

                // Show 'waiting' image
                kidnapperAnimator.Play("KIDNAPPER_Waiting");
                DOVirtual.DelayedCall(1.5f, () => {
                    kidnapperAnimator.Play("KIDNAPPER_Running");
                    isKidnapperRunning = true;
                });

                break;

            // The sprite's alpha is restored once he is hidden, so a later appearance shows him
            // as before the fade.
            case OnScreenAppearingType.EXTERNAL_LIMIT_GREENHOUSE:
                // Fade out and disappear
                float startAlpha = kidnapperImage.color.a;
                // He keeps running during the one-second fade and is stopped and hidden only when
                // it completes.
                kidnapperImage.DOFade(0.0f, SPEED_ALPHA).OnComplete(() => {
                    // Stop running
                    isKidnapperRunning = false;

                    // Deactivate Object
                    kidnapperGameObject.SetActive(false);
                    Color restoredColor = kidnapperImage.color;
                    restoredColor.a = startAlpha;
                    kidnapperImage.color = restoredColor;
                });
                break;
        }
    }
}
