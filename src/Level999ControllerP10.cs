/*
 * Level variant for twelve-part dragged rings: two circles that overlap on three part pairs.
 * Pressing a circle hides the neighbour's overlapping parts, and releasing copies the pressed
 * circle's new colours onto them before the win check. Collision data comes from CircleAdvancedP10
 * entries, and pieces are looked up through AdvancedCircleInteraction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level999ControllerP10 : LevelP10 {
	public static Level999ControllerP10 instance;

	private CircleAdvancedP10[] circleAdvancedCollisions;

	private void Initialization() {
		
		circleAdvancedCollisions = new CircleAdvancedP10[2];
		
		circleAdvancedCollisions[0] = new CircleAdvancedP10(0);
		// Circle 0's parts 2, 3 and 4 pair with circle 1's parts 10, 9 and 8, and circle 1 mirrors
		// this below.
		circleAdvancedCollisions[0].AddCollision(1, 2, 10);
		circleAdvancedCollisions[0].AddCollision(1, 3, 9);
		circleAdvancedCollisions[0].AddCollision(1, 4, 8);
		circleAdvancedCollisions[1] = new CircleAdvancedP10(1);
		circleAdvancedCollisions[1].AddCollision(0, 10, 2);
		circleAdvancedCollisions[1].AddCollision(0, 9, 3);
		circleAdvancedCollisions[1].AddCollision(0, 8, 4);
		
		totalCircles = circles.Length;
		// Collision arrays are read at indices 0 to 11, with null for parts that have no contact.
		totalCircleParts = 12;
		
		winSituation = new CircleWinTypes[totalCircles];
		
		winSituation[0] = new CircleWinTypes(0, "pieza1", "pieza1", "pieza1", "pieza1");
		winSituation[1] = new CircleWinTypes(1, "pieza4", "pieza1", "pieza4", "pieza4");
	}
	
	private void Awake(){
		if (FindObjectsOfType (typeof(Level999ControllerP10)).Length > 1) {
			Destroy (gameObject);
		} else {
			instance = this;
			Initialization();
		}
	}

	override protected GameObject FindPieceForCircle(int circleId, int pieceId)
	{
		GameObject circle = FindCircle (circleId);
		AdvancedCircleInteraction piece = circle.GetComponent<AdvancedCircleInteraction>();
		GameObject pieceObject = piece.piezas [pieceId];
		
		return pieceObject;
	}

	public override void OnCircleUpdated(int circleID)
	{
		for(int i = 0;i<totalCircleParts;i++)
		{
			// Uses currentCollisions and currentCirclePressedID stored by OnCirclePressed, not
			// circleID, so a press must come before each update for the same circle.
			CollisionP10 currentCollision = currentCollisions [i];
			if (currentCollision != null) {
				int circleName = currentCollision.circleName;
				int circlePart = currentCollision.circlePart;

				GameObject circlePartFromColision = FindPieceForCircle(circleName, circlePart);

				int ownPiezeIndex = currentCollision.ownPart;
				GameObject ownPieza = FindPieceForCircle(currentCirclePressedID, ownPiezeIndex);

				// For example, an entry naming circle 1, part 10 and ownPart 2 copies the pressed
				// circle 0's part 2 colour onto circle 1's part 10.
				circlePartFromColision.GetComponent<SpriteRenderer> ().color = ownPieza.GetComponent<SpriteRenderer> ().color;

				// Shows the part again after OnCirclePressed hid it.
				circlePartFromColision.SetActive(true);
				colindantParts.Add (circlePartFromColision);
			}
		}
		
		CheckForWin ();
	}
	
	public override void OnCirclePressed(int circleID)
	{
		colindantParts = new List<GameObject>();
		
		// circles.Length bounds this loop over a two-entry array, so the level must have at most
		// two circles.
		for(int i = 0;i<totalCircles;i++)
		{
			CircleAdvancedP10 circle = circleAdvancedCollisions[i];
			
			if(circle.id == circleID)
			{
				currentCollisions = circle.collisions;
				
				if(currentCirclePressed != null){
					// The previous circle returns to z 0 and the new one goes to z -1, so only one
					// circle is offset at a time.
					currentCirclePressed.transform.position = new Vector3(currentCirclePressed.transform.position.x, currentCirclePressed.transform.position.y, 0);
				}
				GameObject circleGameObject = FindCircle(circleID);
				circleGameObject.transform.position = new Vector3(circleGameObject.transform.position.x, circleGameObject.transform.position.y, -1f);
				currentCirclePressed = circleGameObject;
				currentCirclePressedID = circleID;
				
				for(int j = 0;j<totalCircleParts;j++)
				{
					CollisionP10 currentCollision = currentCollisions[j];
					if(currentCollision != null)
					{
						int circleName = currentCollision.circleName;
						int circlePart = currentCollision.circlePart;
						
						GameObject circlePartFromColision = FindPieceForCircle(circleName, circlePart);
						// The neighbour's overlapping parts stay hidden during the drag until
						// OnCircleUpdated shows them again.
						circlePartFromColision.SetActive(false);
						colindantParts.Add(circlePartFromColision);
					}
				}
			}
		}
	}
}
