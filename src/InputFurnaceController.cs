/*
 * Holds the furnace puzzle's five input slots and the selection flow between pieces and visor
 * buttons. OnPiezaPressed selects a piece and activates the visor button that matches the piece's
 * current type. OnButtonTypePressed writes a type into the selected piece's slot. Once no slot is
 * NO_TYPE, it raises the lever through ManivelaFurnaceController. OnManivelaPressed hands out the
 * slot array for checking, and Clear resets the slots.
 */
using UnityEngine;

public class InputFurnaceController : MonoBehaviour {

	public GameObject[] inputs;
	public Sprite[] inputImages;

    public static InputFurnaceController instance;
    public PiezaFurnace[] piezasFurnace;
    public VisorButtonFurnace[] visorButtons;

    private PiezaFurnaceType[] inputStates;
    private int totalInputs;

    public PiezaFurnace piezaSelected;
    public VisorButtonFurnace piezaInferiorHighlighted;
    private VisorButtonFurnace visorButtonSelected;

    void Awake()
    {
        // A copy is destroyed only when another instance already exists; otherwise this object
        // registers itself and initializes the slots.
        if (FindObjectsOfType(typeof(InputFurnaceController)).Length > 1 && instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            Initialization();
        }
    }

    void Initialization()
    {
        // The slot count is fixed at five, so Clear needs at least five entries in piezasFurnace,
        // and piece ids must be 0 through 4 to index inputStates.
        totalInputs = 5;
        inputStates = new PiezaFurnaceType[totalInputs];
        inputStates[0] = PiezaFurnaceType.NO_TYPE;
        inputStates[1] = PiezaFurnaceType.NO_TYPE;
        inputStates[2] = PiezaFurnaceType.NO_TYPE;
        inputStates[3] = PiezaFurnaceType.NO_TYPE;
        inputStates[4] = PiezaFurnaceType.NO_TYPE;
    }

    public void OnPiezaPressed(int id)
    {
        if (piezaSelected != null) {
            piezaSelected.DoUnSelect();
        }
        
        PuzzleFurnaceController.instance.PlaySoundFx("furnace_clickup");
        // id must be a valid index into piezasFurnace.
        piezaSelected = piezasFurnace[id];

        if (visorButtonSelected != null)
        {
            visorButtonSelected.DoInactive();
        }

        // Takes the first visor button whose type matches. If none matches this is null, and no
        // button is left active.
        visorButtonSelected = FindVisorButtonForType(piezaSelected.type);
        if (visorButtonSelected != null)
        {
            visorButtonSelected.DoActive();
        }
    }

    /// <summary>
    /// Linear search that returns the first match in array order, or null when nothing matches.
    /// </summary>
    VisorButtonFurnace FindVisorButtonForType(PiezaFurnaceType type)
    {
        foreach (VisorButtonFurnace btn in visorButtons)
        {
            if (btn.type == type)
            {
                return btn;
            }
        }

        return null;
    }

    public void UnHighlightPiezaInferior()
    {
        if (piezaInferiorHighlighted != null)
        {
            piezaInferiorHighlighted.DoUnSelect();
        }

    }

    public void OnButtonTypePressed(PiezaFurnaceType type, VisorButtonFurnace visorFurnace)
    {
        // With no piece selected, the press does nothing, not even the sound.
        if (piezaSelected == null) { return; }

        PuzzleFurnaceController.instance.PlaySoundFx("furnace_clickdown");

        piezaSelected.ChangeImage(type);
        // The slot is indexed by the piece's own id, so each id must match its position 0 through
        // 4.
        inputStates[piezaSelected.id] = type;

        if (visorButtonSelected != null)
        {
            visorButtonSelected.DoInactive();
        }

        visorButtonSelected = visorFurnace;
        visorButtonSelected.DoActive();

        // Example: with types set on slots 0 to 3 and slot 4 still NO_TYPE, the lever stays down;
        // setting slot 4 raises it. Repeat calls to ActivateManivela have no further effect.
        bool checkIfcanActivateManivela = true;
        for (int i = 0; i < totalInputs; i++) {
            PiezaFurnaceType pf = inputStates[i];
            if (pf == PiezaFurnaceType.NO_TYPE) {
                checkIfcanActivateManivela = false;
            }
        }

        if (checkIfcanActivateManivela){
            ManivelaFurnaceController.instance.ActivateManivela();
        }
    }

    public PiezaFurnaceType[] OnManivelaPressed() {
        // Returns the array itself, so a caller that writes into it changes the slots.
        return inputStates;
    }

    /// <summary>
    /// Resets the slots and the piece images, but leaves piezaSelected and visorButtonSelected
    /// unchanged.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < totalInputs; i++)
        {
            inputStates[i] = PiezaFurnaceType.NO_TYPE;
            piezasFurnace[i].ChangeImage(PiezaFurnaceType.NO_TYPE);
        }
    }

    public void UnselectCurrentPieza()
    {
        if (piezaSelected != null)
        {
            piezaSelected.DoUnSelect();
        }
        piezaSelected = null;
    }
}
