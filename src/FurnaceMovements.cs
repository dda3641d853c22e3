/*
 * Counts moves with a row of FurnaceMovement indicators. AddMovement reveals the next indicator
 * until all are shown. DoLoose turns them red and clears them after 2 s, and DoWin turns them
 * green.
 */
using UnityEngine;

public class FurnaceMovements : MonoBehaviour {
	public FurnaceMovement[] furnaceMovementArray;
	int currentMovement;
	int totalMovements;

	// Use this for initialization
	void Awake() {
		totalMovements = furnaceMovementArray.Length;
	}
	
	public void AddMovement () {
		// Once every indicator is shown, further moves are ignored rather than indexing past the
		// array.
		if (currentMovement ==  totalMovements) {
			return;
		}
		
		FurnaceMovement f = furnaceMovementArray [currentMovement];
		f.Show ();
		currentMovement++;
	}

	public void ChangeColors(string color) {
		for (int i = 0; i < totalMovements; i++) {
			FurnaceMovement f = furnaceMovementArray [i];
			f.ChangeColor (color);
		}
	}

	public void Clear() {
		for (int i = 0; i < totalMovements; i++) {
			FurnaceMovement f = furnaceMovementArray [i];
			f.Hide ();
		}
		currentMovement = 0;
	}

	public void DoLoose() {
		ChangeColors ("red");
		// Invoke calls Clear by its name as a string, so renaming Clear would stop the delayed
		// reset.
		Invoke ("Clear", 2.0f);
	}

	public void DoWin() {
		ChangeColors ("green");
	}
}
