/*
 * Sets up the third level: eight four-part circles touching in the pairs 0-1, 0-2, 1-3, 1-4, 2-3,
 * 2-5, 3-6, 3-7, 4-7 and 5-6, each pair registered on both circles with swapped part numbers, plus
 * the sprite names each circle must show for a win.
 */
using UnityEngine;

public class Level3ControllerP10 : LevelP10 {

	public static Level3ControllerP10 instance;

	private void Awake(){
		if (FindObjectsOfType (typeof(Level3ControllerP10)).Length > 1) {
			Destroy (gameObject);
		} else {
			instance = this;
			Initialization();
		}
	}


	private void Initialization() {
		totalCircles = circles.Length;
		
		totalCircleParts = 4;		
		
		// Sized from circles, which therefore needs at least eight entries.
		circleCollisions = new CircleP10[totalCircles];
		
		circleCollisions[0] = new CircleP10(0);
			circleCollisions[0].AddCollision(1, 1, 3);
			circleCollisions[0].AddCollision(2, 0, 2);
		circleCollisions[1] = new CircleP10(1);
		circleCollisions[1].AddCollision(0, 3, 1);
			circleCollisions[1].AddCollision(3, 0, 2);
			circleCollisions[1].AddCollision(4, 1, 3);
		circleCollisions[2] = new CircleP10(2);
			circleCollisions[2].AddCollision(0, 2, 0);
			circleCollisions[2].AddCollision(3, 1, 3);
			circleCollisions[2].AddCollision(5, 0, 2);
		// Circle 3 touches four circles, and its entries use 2, 3, 0 and 1 in the second position,
		// each value once.
		circleCollisions[3] = new CircleP10(3);
			circleCollisions[3].AddCollision(1, 2, 0);
			circleCollisions[3].AddCollision(2, 3, 1);
			circleCollisions[3].AddCollision(6, 0, 2);
			circleCollisions[3].AddCollision(7, 1, 3);
		circleCollisions[4] = new CircleP10(4);
			circleCollisions[4].AddCollision(1, 3, 1);
			circleCollisions[4].AddCollision(7, 0, 2);
		circleCollisions[5] = new CircleP10(5);
			circleCollisions[5].AddCollision(2, 2, 0);
			circleCollisions[5].AddCollision(6, 1, 3);
		circleCollisions[6] = new CircleP10(6);
			circleCollisions[6].AddCollision(3, 2, 0);
			circleCollisions[6].AddCollision(5, 3, 1);
		circleCollisions[7] = new CircleP10(7);
			circleCollisions[7].AddCollision(4, 2, 0);
			circleCollisions[7].AddCollision(3, 3, 1);

		
		winSituation = new CircleWinTypes[totalCircles];
		
		// Circles 0, 3, 4 and 5 need one name on every part; the others mix names.
		winSituation[0] = new CircleWinTypes(0, "pieza3", "pieza3", "pieza3", "pieza3");
		winSituation[1] = new CircleWinTypes(1, GetActualPieza4Name(), "pieza3", "pieza5", "pieza1");
		winSituation[2] = new CircleWinTypes(2, "pieza3", GetActualPieza4Name(), "pieza2", "pieza5");
		winSituation[3] = new CircleWinTypes(3, "pieza5", "pieza5", "pieza5", "pieza5");
		winSituation[4] = new CircleWinTypes(4, "pieza1", "pieza1", "pieza1", "pieza1");
		winSituation[5] = new CircleWinTypes(5, "pieza2", "pieza2", "pieza2", "pieza2");
		winSituation[6] = new CircleWinTypes(6, "pieza5", "pieza2", GetActualPieza4Name(), GetActualPieza4Name());
		winSituation[7] = new CircleWinTypes(7, "pieza1", "pieza5", GetActualPieza4Name(), GetActualPieza4Name());
	}
}
