/*
 * Turns gamepad input into puzzle commands each frame. A left-stick press to the left or right
 * turns the ControllerPuzzle12 instance, and Action1 tries a step forward.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class GamepadMirrorsController : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		CheckGamepad();
	}

	void CheckGamepad(){

        // All input is ignored while the exit warning is showing.
        if (WarningExit.instance != null && WarningExit.instance.isShow)
            return;
		
		if(InputController.instance.WasPressedLeftStick()){
			InputController.Direction direction = InputController.instance.WasPressedDirection(true);
			int move = 0;
			switch (direction)
            {
                case InputController.Direction.Left:
                    move = -1;
                    break;
                case InputController.Direction.Right:
                    move = 1;
                    break;
                // Any other direction leaves move at 0, so no turn happens.
                default:
					move = 0;
                    break;
			}
			if(move != 0)
				ControllerPuzzle12.instance.ChangeOrientation(move);
		}
		
        if(InputController.instance.WasPressedInput(InputControlType.Action1))
			ControllerPuzzle12.instance.TryAdvance();
        
	}
}
