/*
 * Maps gamepad input onto the furnace puzzle. The left stick moves a selection across the pieces
 * in piezasFurnace, and the right stick moves a highlight across visorButtons. The south button
 * clicks the highlighted visor button, and the west button pulls the lever through
 * ManivelaFurnaceController. On either stick, the first press only selects the item at the stored
 * position; later presses move the selection one step, clamped to 0 through 4. The highlighted
 * button is also written into InputFurnaceController.piezaInferiorHighlighted.
 */
using UnityEngine;
using InControl;

public class FurnaceGamepadController : MonoBehaviour {

    public PiezaFurnace[] piezasFurnace;
    public VisorButtonFurnace[] visorButtons;

    private PiezaFurnace currentPiezaFurnace;
    private int piezaFurnancePosition;
    private VisorButtonFurnace currentVisorButton;
    private int visorButtonPosition;
    /// <summary>
    /// Both positions are clamped to 0 through maxPositions - 1, so piezasFurnace and visorButtons
    /// need at least five entries.
    /// </summary>
    private int maxPositions = 5;
    
	// Use this for initialization
	void Start () {
        piezaFurnancePosition = 0;
        visorButtonPosition = 0;
    }
	
	// Update is called once per frame
	void Update () {
        CheckGamepad();
	}

    void CheckGamepad() {
        // While the exit warning is visible, all gamepad actions are ignored for that frame.
        if (WarningExit.instance != null && WarningExit.instance.isShow) { return; }

        //  LEFT STICK
        if (InputController.instance.WasPressedLeftStick()) {
            // The first left-stick press only selects, without moving, so selection starts at the
            // position Start set.
            if (currentPiezaFurnace == null) {
                currentPiezaFurnace = piezasFurnace[piezaFurnancePosition];
            } else {
                 InputController.Direction dir = InputController.instance.WasPressedDirection(true);
                string evt;
                int movement = 1;
                // Any direction other than Left, including up, down or none, moves one step right.
                switch (dir)
                {
                    case (InputController.Direction.Left):
                        evt = "left";
                        movement = -1;
                        break;
                    case (InputController.Direction.Right):
                        evt = "right";
                        movement = 1;
                        break;
                    default:
                        evt = "right";
                        movement = 1;
                        break;
                }
                piezaFurnancePosition += movement;
                // The position is clamped, not wrapped: at position 4, a right press stays on 4
                // and reselects the same piece.
                if (piezaFurnancePosition < 0)
                {
                    piezaFurnancePosition = 0;
                } else if (piezaFurnancePosition > maxPositions - 1)
                {
                    piezaFurnancePosition = maxPositions - 1;
                }
                currentPiezaFurnace.DoUnSelect();
                currentPiezaFurnace = piezasFurnace[piezaFurnancePosition];
            }

            currentPiezaFurnace.DoSelect();

            if (currentVisorButton != null) {
                currentVisorButton.DoUnSelect();
            }
            // After a piece is chosen, the visor selection jumps to the active button. If several
            // are active, the last one in array order wins. If none is active, currentVisorButton
            // keeps the button that was just unselected.
            int c = 0;
            foreach (VisorButtonFurnace btn in visorButtons)
            {
                if (btn.isActive)
                {
                    currentVisorButton = btn;
                    currentVisorButton.DoSelect();
                    visorButtonPosition = c;
                }
                c++;
            }
        }
        
        //  RIGHT STICK
        if (InputController.instance.WasPressedRightStick())
        {
            if (currentVisorButton == null)
            {
                currentVisorButton = visorButtons[visorButtonPosition];
            }
            else
            {
                InputController.Direction dir = InputController.instance.WasPressedDirection(false);
                string evt;
                int movement = 1;
                switch (dir)
                {
                    case (InputController.Direction.Left):
                        evt = "left";
                        movement = -1;
                        break;
                    case (InputController.Direction.Right):
                        evt = "right";
                        movement = 1;
                        break;
                    default:
                        evt = "right";
                        movement = 1;
                        break;
                }
                visorButtonPosition += movement;
                if (visorButtonPosition < 0)
                {
                    visorButtonPosition = 0;
                }
                else if (visorButtonPosition > maxPositions - 1)
                {
                    visorButtonPosition = maxPositions - 1;
                }
                
                currentVisorButton.DoUnSelect();

                currentVisorButton = visorButtons[visorButtonPosition];

                // Passes the highlighted button to InputFurnaceController so its
                // UnHighlightPiezaInferior can clear it; the first right-stick press does not set
                // it.
                InputFurnaceController.instance.piezaInferiorHighlighted = currentVisorButton;
            }
            currentVisorButton.DoSelect();

            PuzzleFurnaceController.instance.PlaySoundFx("furnace_clickup", 1.1f);
        }

        //  BTN SOUTH
        if (InputController.instance.WasPressedInput(InputControlType.Action1))
        {
            // The south button acts only after both a piece and a visor button have been selected
            // by stick.
            if (currentPiezaFurnace != null && currentVisorButton != null)
            {
                currentVisorButton.DoClick();
            }
        }

        //  BTN WEST
        if (InputController.instance.WasPressedInput(InputControlType.Action3)) {
            // The west button goes through the same lever check as a mouse click on the lever.
            ManivelaFurnaceController.instance.OnClickManivela();
        }
    }
}
