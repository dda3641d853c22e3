/*
 * Runs the compass puzzle. Each press of the action button records the compass rotator's snapped
 * angle and the inner ring's rotation, and lights one of four lights. On the fourth press, a
 * coroutine compares the recorded angles to correctAngles in order and requires the inner ring to
 * be at 0 for every press. After one second it either plays the win sequence or shows the fail
 * state and unblocks a second later. RotatorController reads isBlocked to freeze dragging during
 * the check. Both a bypass event and GameSettings can also trigger the win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;


public class PuzzleCompassController: MonoBehaviour
{
    public static PuzzleCompassController instance;

    public RotatorController compassRotatorController;
    public RotatorController innerCircleRotatorController;
    public CompassLightController compassLightController;
    public CompassController compassController;

    public List<float> compassAngles;

    public Sprite mapaMundiBlueSprite;
    public SpriteRenderer mapaMundiImage;
    public Sprite linesBlueSprite;
    public SpriteRenderer linesImage;
    public CompassLinesController compassLinesController;
    public SpriteRenderer actionButtonImage;

    public GameObject arrowCompleted;
    private SpriteRenderer arrowCompletedImage;
    private float FADE_SPEED = 0.5f;

    private int lightCounter;
    private int maxLights;
    private List<float> innerCircleAngles;
    private List<float> correctAngles;
    public bool isBlocked;

    void Awake()
    {
        // A copy is destroyed only when another instance already exists; otherwise this object
        // registers itself and initializes.
        if(FindObjectsOfType(typeof(PuzzleCompassController)).Length > 1 && instance != null)
        {
            Destroy(gameObject);
        } else
        {
            instance = this;
            Initialize();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(GameSettings.instance != null) {
            // This check runs every frame, so while CheckBaypassPuzzle returns true, DoWin is
            // started again on each frame.
            if (GameSettings.instance.CheckBaypassPuzzle())
            {
                DoWin();
            }
        }
    }

    void OnDestroy()
    {
        // Pairs with the AddListener call in Initialize.
        EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
    }

    void Initialize() {
        lightCounter = 0;
        maxLights = 4;

        compassAngles = new List<float>();
        innerCircleAngles = new List<float>();

        isBlocked = false;
        arrowCompleted.SetActive(false);
        arrowCompletedImage = arrowCompleted.GetComponent<SpriteRenderer>();
        // The completion arrow starts inactive and fully transparent so that DoWin can fade it in.
        arrowCompletedImage.color = new Color(arrowCompletedImage.color.r, arrowCompletedImage.color.g, arrowCompletedImage.color.b, 0f);

        // Expected compass angles for presses 1 to 4, in order. Each is a multiple of 11.25, the
        // step RotatorController snaps to: 78.75 is 7 × 11.25 and 281.25 is 25 × 11.25.
        correctAngles = new List<float> { 78.75f, 270f, 180f, 281.25f };

        CheckCurrentMap();

        //bypass
        EventManager.Instance.AddListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
    }

    //--- bypass
    private void OnBypassPuzzleEvent(BypassPuzzleEvent e)
    {
        DoWin();
    }

    private void CheckCurrentMap()
    {
        if (FlowController.instance != null)
        {
            Yarn.Unity.VariableStorageBehaviour variableStorage = FlowController.instance.variableStorage;
            // The $bluePoster story variable selects the alternate map and line graphics.
            bool hasBluePoster = variableStorage.GetValue("$bluePoster").AsBool;
            if (hasBluePoster)
            {
                GetBlueGraphics();
            }
        }
    }

    private void GetBlueGraphics()
    {
        mapaMundiImage.sprite = mapaMundiBlueSprite;
        linesImage.sprite = linesBlueSprite;

        compassLinesController.DoRedLines();
    }

    // Event Actionbutton
    public void OnClickActionButton() {
        if (isBlocked) { return; }
        PlaySoundFx("compass_center_click");

        lightCounter++;
        // The modulo turns a destination of exactly 360 into 0, so it can match a stored angle.
        float originalAngleDestination = compassRotatorController.GetAngleDestination() %360;
        float innerAngleDestination = innerCircleRotatorController.GetAngleDestination() % 360;

        compassAngles.Add(originalAngleDestination);
        // The inner ring's state comes from compassController.coronaInteriorRotation; a win needs
        // it to be exactly 0 at every press.
        innerCircleAngles.Add(compassController.coronaInteriorRotation);
        compassLightController.AddLight(lightCounter);

        // lightCounter resets before the check. StartCoroutine runs DoResolvePuzzle up to its
        // first yield, so isBlocked is already true and blocks further presses until
        // UnBlockPuzzle.
        if (lightCounter == maxLights) {
            lightCounter = 0;
            StartCoroutine(DoResolvePuzzle());
        }
    }

    IEnumerator DoResolvePuzzle() {
        isBlocked = true;

        bool isWin = true;

        for (int i = 0; i < maxLights; i++) {
            float userAngle = compassAngles[i];
            float innerUserAngle = innerCircleAngles[i];

            float correctAngle = correctAngles[i];

            // The exact float comparison works because both sides are multiples of 11.25, which
            // floats hold exactly. For example, a recorded 78.75 matches, while 67.5 fails.
            if (userAngle != correctAngle) {
                isWin = false;
            } else {
                if (innerUserAngle != 0f) {
                    isWin = false;
                }
            }
        }

        // The one-second wait lets the fourth light show before the result appears.
        yield return new WaitForSeconds(1f);
                
        if (isWin) {
            DoWin();
        } else {
            compassLightController.DoFail();
            Invoke("UnBlockPuzzle", 1f);
        }

        // Both outcomes clear the lists, so the next round starts with four fresh entries.
        compassAngles.Clear();
        innerCircleAngles.Clear();
    }

    void DoWin() {
        actionButtonImage.DOFade(0f, FADE_SPEED);

        arrowCompleted.SetActive(true);
        arrowCompletedImage.DOFade(1f, FADE_SPEED).SetDelay(.5f);
        // FastBeyond360 makes the arrow spin a full turn instead of treating 360 as no change.
        arrowCompletedImage.gameObject.transform.DORotate(new Vector3(0f, 0f, 360f), 2f, RotateMode.FastBeyond360).SetEase(Ease.OutElastic);

        compassLightController.DoWin();
        GeneralAudioHolder.instance.PlayEffect("puzzle_light_win_sound", 1f, false, 1f);

        // Invoked by method name, so renaming fadeInEndPuzzleCompleted would stop the
        // PuzzleEndEvent.
        Invoke("fadeInEndPuzzleCompleted", 2f);
    }

    void fadeInEndPuzzleCompleted() {
        EventManager.Instance.QueueEvent(new PuzzleEndEvent(true, PuzzlesIDS.COMPASS));
    }

    void UnBlockPuzzle() {
        isBlocked = false;
        compassLightController.DoReset();
    }

    public void PlaySoundFx(string soundID)
    {
        // The sound is skipped when no audio holder exists.
        if (GeneralAudioHolder.instance != null)
        {
            GeneralAudioHolder.instance.PlayEffect(soundID, 1f, false, 1f);
        }
    }
}
