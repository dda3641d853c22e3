/*
 * Switches a hint to its solved look through a HintController and plays the solve sound only on
 * the change from inactive to active. Dectivate always fades the hint back and clears the flag.
 */
using UnityEngine;
using DG.Tweening;

public class CircleHintLink : MonoBehaviour {

	public HintController hintController;
	private bool isActive;

	public void Activate(){
		if(!isActive){
			isActive = true;
			hintController.Activate();
			ControllerPuzzle10.instance.PlaySoundFx ("rotate_solve");
		}
	}

	public void Dectivate(){
		hintController.Deactivate();
		isActive = false;
	}
}
