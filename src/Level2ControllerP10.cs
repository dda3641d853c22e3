/*
 * Sets up the second level: six four-part circles touching in the pairs 0-1, 0-2, 1-3, 1-4, 2-3
 * and 2-5, each pair registered on both circles, plus the sprite names each circle needs for a
 * win.
 */
using UnityEngine;

public class Level2ControllerP10 : LevelP10 {

	public static Level2ControllerP10 instance;
	
	private void Awake(){
		if (FindObjectsOfType (typeof(Level2ControllerP10)).Length > 1) {
			Destroy (gameObject);
		} else {
			instance = this;
			Initialization();
		}
	}

	private void Initialization()
	{
		// totalCircles is read before the arrays are sized, so circles needs at least six entries
		// for the fixed indices below.
		totalCircles = circles.Length;
		
		totalCircleParts = 4;		
		
		circleCollisions = new CircleP10[totalCircles];
		
		circleCollisions[0] = new CircleP10(0);
			circleCollisions[0].AddCollision(1, 1, 3);
			circleCollisions[0].AddCollision(2, 0, 2);
		// Circles 1 and 2 each touch three others, while circles 4 and 5 touch only one.
		circleCollisions[1] = new CircleP10(1);
			circleCollisions[1].AddCollision(0, 3, 1);
			circleCollisions[1].AddCollision(3, 0, 2);
			circleCollisions[1].AddCollision(4, 1, 3);
		circleCollisions[2] = new CircleP10(2);
			circleCollisions[2].AddCollision(0, 2, 0);
			circleCollisions[2].AddCollision(3, 1, 3);
			circleCollisions[2].AddCollision(5, 0, 2);
		circleCollisions[3] = new CircleP10(3);
			circleCollisions[3].AddCollision(1, 2, 0);
			circleCollisions[3].AddCollision(2, 3, 1);
		circleCollisions[4] = new CircleP10(4);
			circleCollisions[4].AddCollision(1, 3, 1);
		circleCollisions[5] = new CircleP10(5);
			circleCollisions[5].AddCollision(2, 2, 0);

		
		winSituation = new CircleWinTypes[totalCircles];
		
		winSituation[0] = new CircleWinTypes(0, GetActualPieza4Name(), GetActualPieza4Name(), GetActualPieza4Name(), GetActualPieza4Name());
		// The single "pieza2" on circle 1 and "pieza3" on circle 2 are the names that circles 4
		// and 5, which touch them, hold on every part.
		winSituation[1] = new CircleWinTypes(1, GetActualPieza4Name(), GetActualPieza4Name(), GetActualPieza4Name(), "pieza2");
		winSituation[2] = new CircleWinTypes(2, GetActualPieza4Name(), GetActualPieza4Name(), "pieza3", GetActualPieza4Name());
		winSituation[3] = new CircleWinTypes(3, GetActualPieza4Name(), GetActualPieza4Name(), GetActualPieza4Name(), GetActualPieza4Name());
		winSituation[4] = new CircleWinTypes(4, "pieza2", "pieza2", "pieza2", "pieza2");
		winSituation[5] = new CircleWinTypes(5, "pieza3", "pieza3", "pieza3", "pieza3");

		// LevelP10.Start shows the level once its circles are awake, as for the other levels.
	}
}
