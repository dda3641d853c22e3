/*
 * Turns a four-part circle a quarter turn per click in a fixed direction, then shifts the pieces'
 * sprites one slot and snaps the transform back instead of keeping the rotation. A click comes
 * from the mouse or from ControllerPuzzle10's gamepad handling, and it is ignored while the
 * controller is blocked. Otherwise the click starts a 0.5 s tween and marks the circle pressed.
 * When the tween ends, StopRotation rearranges the sprites and reports the update. StartRotation
 * and RotateTo offer rotation measured from a stored reference angle.
 */
using UnityEngine;
using DG.Tweening;

public class CircleIntreaction : MonoBehaviour {
	public float originalAngle;
	public float angleDestination;
	public GameObject[] piezas;
	public SpriteRenderer[] piezasRenderer;
	public float rotationZ; 
	public int chunksAdvanced;
	public int id;
	public CircleInteractionType type;

	private float SPEED = 0.5f;

	private Vector3 originalPosition;
	private Vector3 objectPosition;

	private int numParts;
	private int partDegrees;
	private Sprite tempPieza1Sprite;
	private Sprite tempPieza2Sprite;
	private Sprite tempPieza3Sprite;
	private Sprite tempPieza4Sprite;

	private int degreesToMove;
	private int chunksToMove;

	private void Awake()
	{
		objectPosition = this.gameObject.transform.position;
		
		numParts = 4;
		partDegrees = 360 / numParts;

		piezasRenderer = new SpriteRenderer[numParts];
		
		for(int i = 0;i<numParts;i++)
		{
			piezasRenderer[i] = piezas[i].GetComponent<SpriteRenderer>();
		}

		degreesToMove = 90;
		chunksToMove = 1;

		// Any type other than ROTATE_LEFT keeps the +90 degrees, +1 step default.
		switch (type) {
		case CircleInteractionType.ROTATE_LEFT:
			degreesToMove = -90;
			chunksToMove = -1;
			break;
		case CircleInteractionType.ROTATE_RIGHT:
			degreesToMove = 90;
			chunksToMove = 1;
			break;
		}

	}

	private void OnMouseDown()
	{
		OnClick ();
	}

	public void OnClick(){
		if(ControllerPuzzle10.instance.isBlocked){
			return;
		}
		// The tween targets absolute z = ±90, starting from the zero rotation left by the previous
		// StopRotation.
		this.gameObject.transform.DORotate(new Vector3(0,0,degreesToMove), SPEED).SetEase(Ease.OutQuad).OnComplete (OnRotationComplete);
		// OnCirclePressed sets isBlocked, so further clicks are dropped until the controller
		// clears it.
		ControllerPuzzle10.instance.OnCirclePressed(id);
	}

	private void OnRotationComplete(){
		StopRotation (chunksToMove);
	}

	private void OnMouseDrag()
	{
	}

	private void OnMouseUp()
	{
	}

	public void SelectCircle(){
		ControllerPuzzle10.instance.OnCirclePressed(id);
	}

	public void RotationEnded()
	{
		ControllerPuzzle10.instance.OnCircleUpdated(id);
	}

	public void StartRotation(float toAngle){
		originalAngle = toAngle;
		SelectCircle ();
	}

	public void RotateTo(float toAngle)
	{
		// The rotation is taken relative to the angle stored by StartRotation, which must be
		// called first.
		angleDestination = toAngle - originalAngle;
		this.gameObject.transform.rotation = Quaternion.Euler(0, 0, angleDestination);
	}

	public void StopRotation(int chunksAdvanced)
	{
		// A zero step skips the sprite shuffle but still reports the update and resets the
		// rotation.
		if(chunksAdvanced != 0)
		{
			for(int i = 0;i < numParts;i++)
			{
				switch(i)
				{
					case 0:
						tempPieza1Sprite = piezas[i].GetComponent<SpriteRenderer>().sprite;
						break;
					
					case 1:
						tempPieza2Sprite = piezas[i].GetComponent<SpriteRenderer>().sprite;
						break;

					case 2:
						tempPieza3Sprite = piezas[i].GetComponent<SpriteRenderer>().sprite;
						break;

					case 3:
						tempPieza4Sprite = piezas[i].GetComponent<SpriteRenderer>().sprite;
						break;
				}
			}
			
			// Steps that differ by 4 give the same arrangement. With 1 or -3, piece 1 gets piece
			// 0's old sprite, and so on around the circle. With -1 or 3, piece i shows old i+1.
			// With ±2, opposite pieces swap. Any other value leaves the sprites as they are.
			switch(chunksAdvanced)
			{
				case -3:
				case 1:
					piezas[0].GetComponent<SpriteRenderer>().sprite = tempPieza4Sprite;
					piezas[1].GetComponent<SpriteRenderer>().sprite = tempPieza1Sprite;
					piezas[2].GetComponent<SpriteRenderer>().sprite = tempPieza2Sprite;
					piezas[3].GetComponent<SpriteRenderer>().sprite = tempPieza3Sprite;
				break;
				
				case -1:
				case 3:
					piezas[0].GetComponent<SpriteRenderer>().sprite = tempPieza2Sprite;
					piezas[1].GetComponent<SpriteRenderer>().sprite = tempPieza3Sprite;
					piezas[2].GetComponent<SpriteRenderer>().sprite = tempPieza4Sprite;
					piezas[3].GetComponent<SpriteRenderer>().sprite = tempPieza1Sprite;
				break;
				
				case -2:
				case 2:
					piezas[0].GetComponent<SpriteRenderer>().sprite = tempPieza3Sprite;
					piezas[1].GetComponent<SpriteRenderer>().sprite = tempPieza4Sprite;
					piezas[2].GetComponent<SpriteRenderer>().sprite = tempPieza1Sprite;
					piezas[3].GetComponent<SpriteRenderer>().sprite = tempPieza2Sprite;
				break;
			}

			for(int i = 0;i<numParts;i++)
			{
				piezasRenderer[i] = piezas[i].GetComponent<SpriteRenderer>();
			}

		}

		RotationEnded ();

		this.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
	}

	private float GetAngleLookingAt(Vector2 position)
	{
		Vector2 currentObjectPosition = new Vector2();
		
		// Gives the angle in degrees of a screen position measured around the circle's
		// screen-space centre.
		Vector2 objectPos = (Vector2)Camera.main.WorldToScreenPoint(objectPosition);
		currentObjectPosition.x = position.x - objectPos.x;
		currentObjectPosition.y = position.y - objectPos.y;
		
		return Mathf.Atan2(currentObjectPosition.y, currentObjectPosition.x) * Mathf.Rad2Deg;
	}
}
