/*
 * Sets up the first level: three four-part circles, the part contacts between them, and the sprite
 * names each circle must show for a win.
 */
using UnityEngine;

public class Level1ControllerP10 : LevelP10 {

	public static Level1ControllerP10 instance;

	private void Initialization()
	{
		circleCollisions = new CircleP10[3];

		circleCollisions[0] = new CircleP10(0);
			// Each contact is listed from both sides with the two part numbers swapped: circle 0
			// lists (1, 1, 3) and circle 1 lists (0, 3, 1).
			circleCollisions[0].AddCollision(1, 1, 3);
			circleCollisions[0].AddCollision(2, 0, 2);
		circleCollisions[1] = new CircleP10(1);
			circleCollisions[1].AddCollision(0, 3, 1);
		circleCollisions[2] = new CircleP10(2);
			circleCollisions[2].AddCollision(0, 2, 0);

		totalCircles = circles.Length;

		totalCircleParts = 4;

		// circles needs at least three entries, because win entries 0 to 2 are written.
		winSituation = new CircleWinTypes[totalCircles];

		winSituation[0] = new CircleWinTypes(0, "pieza1", "pieza1", "pieza1", "pieza1");
		winSituation[1] = new CircleWinTypes(1, GetActualPieza4Name(), "pieza1", GetActualPieza4Name(), GetActualPieza4Name());
		winSituation[2] = new CircleWinTypes(2, "pieza1", GetActualPieza4Name(), GetActualPieza4Name(), GetActualPieza4Name());
	}

	private void Awake(){
		if (FindObjectsOfType (typeof(ControllerPuzzle10)).Length > 1) {
			Destroy (gameObject);
		} else {
			instance = this;
			Initialization();
		}
	}
}
