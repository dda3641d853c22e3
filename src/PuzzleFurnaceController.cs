using UnityEngine;

/// <summary>
/// The furnace puzzle (puzzle 14): each of the five parts takes one of five types (InputFurnaceController); once all
/// have one the lever rises, and pulling it (OnCheckPressed) checks the parts against solution, in order of id.
/// - A pull with a part still without type does nothing (false: the lever does not move).
/// - Each pull lights one more progress light (FurnaceMovements), one light per try.
/// - A wrong set opens the gate and lets it bounce shut. When the last light is lit and the set is still wrong, the
///   lights go red and clear after 2 s, and the parts lose their types; the tries start again.
/// - The right set (or the debug bypass) turns the lights green, opens the gate down, starts the motor and the coals,
///   and PuzzleEndEvent(true, 14) is queued after endDelay.
/// </summary>
public class PuzzleFurnaceController : MonoBehaviour {

    public static PuzzleFurnaceController instance;

    public PiezaFurnaceType[] solution = { PiezaFurnaceType.TYPE_C, PiezaFurnaceType.TYPE_A, PiezaFurnaceType.TYPE_E, PiezaFurnaceType.TYPE_B, PiezaFurnaceType.TYPE_D };
    public FurnaceMovements furnaceMovements;
    public CompuertaFurnaceController compuerta;
    public PuzzleFurnaceMotor motor;
    public CarbonController carbonController;
    public float endDelay = 6f;

    private int tries;
    private bool isBlocked;
    private bool isGameEnded;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        EventManager.Instance.AddListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
        }
    }

    void Update()
    {
        if (GameSettings.instance != null && GameSettings.instance.CheckBaypassPuzzle())
        {
            DoWin();
        }
    }

    private void OnBypassPuzzleEvent(BypassPuzzleEvent e)
    {
        DoWin();
    }

    public bool OnCheckPressed()
    {
        if (isGameEnded || isBlocked)
        {
            return false;
        }

        PiezaFurnaceType[] states = InputFurnaceController.instance.OnManivelaPressed();
        bool isCorrect = true;
        for (int i = 0; i < states.Length; i++)
        {
            if (states[i] == PiezaFurnaceType.NO_TYPE)
            {
                return false;
            }
            if (states[i] != solution[i])
            {
                isCorrect = false;
            }
        }

        furnaceMovements.AddMovement();
        tries++;

        if (isCorrect)
        {
            DoWin();
        }
        else
        {
            compuerta.DoMove();
            if (tries == furnaceMovements.furnaceMovementArray.Length)
            {
                tries = 0;
                isBlocked = true;
                furnaceMovements.DoLoose();
                Invoke("ResetParts", 2f);
            }
        }
        return true;
    }

    void ResetParts()
    {
        isBlocked = false;
        InputFurnaceController.instance.UnselectCurrentPieza();
        InputFurnaceController.instance.Clear();
        foreach (VisorButtonFurnace button in InputFurnaceController.instance.visorButtons)
        {
            button.DoInactive();
        }
    }

    void DoWin()
    {
        if (isGameEnded)
        {
            return;
        }
        isGameEnded = true;

        furnaceMovements.DoWin();
        compuerta.DoWin();
        motor.DoWin();
        carbonController.CreateCoals();
        PlaySoundFx("puzzle_light_win_sound");
        Invoke("EndPuzzle", endDelay);
    }

    void EndPuzzle()
    {
        EventManager.Instance.QueueEvent(new PuzzleEndEvent(true, 14));
    }

    public void PlaySoundFx(string soundID, float pitch = 1f)
    {
        if (GeneralAudioHolder.instance != null)
        {
            GeneralAudioHolder.instance.PlayEffect(soundID, 1f, false, pitch);
        }
    }
}
