/*
 * Lets the player drag a twelve-part ring around its centre, then turns the drag into whole
 * 60-degree steps and shifts the pieces' colours instead of leaving the ring rotated. A press
 * records the starting pointer angle and tells ControllerPuzzle10 which circle was picked. A drag
 * rotates the transform by the angle swept since the press. A release rotates the colour sequence,
 * reports the update to the controller and snaps the transform back to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AdvancedCircleInteraction : MonoBehaviour
{
    /// <summary>
    /// Must hold at least 12 objects with SpriteRenderers, since Start and OnMouseUp index pieces 0
    /// to 11.
    /// </summary>
    public GameObject[] piezas;
    public int chunksAdvanced;
    public int id;

    private int numParts;
    private Vector3 objectPosition;
    private int partDegrees;
    private SpriteRenderer[] piezasRenderer;
    private Vector3 currentMousePosition;
    private Vector3 currentObjectPosition;
    private float originalAngle;
    private float angleDestination;

    private void Start()
    {
        objectPosition = this.gameObject.transform.position;

        // Six steps of 60 degrees over twelve pieces, so one step shifts the colours by two
        // pieces.
        numParts = 6;
        partDegrees = 360 / numParts;

        piezasRenderer = new SpriteRenderer[12];

        for (int i = 0; i < 12; i++)
        {
            piezasRenderer[i] = piezas[i].GetComponent<SpriteRenderer>();
        }
    }

    private void OnMouseDown()
    {
        currentMousePosition = Input.mousePosition;
        // objectPosition is captured once in Start, so the centre used here does not follow the
        // ring if it moves.
        currentObjectPosition = Camera.main.WorldToScreenPoint(objectPosition);
        currentMousePosition.x = currentMousePosition.x - currentObjectPosition.x;
        currentMousePosition.y = currentMousePosition.y - currentObjectPosition.y;
        // The pointer angle is measured around the ring's screen-space centre and lies in
        // -180..180 degrees.
        originalAngle = Mathf.Atan2(currentMousePosition.y, currentMousePosition.x) * Mathf.Rad2Deg;

        ControllerPuzzle10.instance.OnCirclePressed(id);
    }

    private void OnMouseDrag()
    {
        currentMousePosition = Input.mousePosition;
        currentObjectPosition = Camera.main.WorldToScreenPoint(objectPosition);
        currentMousePosition.x = currentMousePosition.x - currentObjectPosition.x;
        currentMousePosition.y = currentMousePosition.y - currentObjectPosition.y;
        angleDestination = Mathf.Atan2(currentMousePosition.y, currentMousePosition.x) * Mathf.Rad2Deg;

        // Both angles lie in -180..180, so this difference can range from -360 to 360.
        angleDestination -= originalAngle;
        this.gameObject.transform.rotation = Quaternion.Euler(0, 0, angleDestination);
    }

    private void OnMouseUp()
    {
        // For example, a 130-degree drag gives 130 / 60 = 2.17, which rounds to 2 steps.
        chunksAdvanced = (int)Mathf.Round(angleDestination / partDegrees);

        Queue<Color> tempPiezaColors = new Queue<Color>();
        Color[] tempPiezaColorsList = new Color[12];

        if (chunksAdvanced != 0)
        {
            for (int i = 0; i < 12; i++)
            {
                tempPiezaColors.Enqueue(piezasRenderer[i].color);
            }

            int advance = 0;

            if (chunksAdvanced == 3)
            {
                chunksAdvanced = -3;
            }

            if (chunksAdvanced == 5)
            {
                chunksAdvanced = -1;
            }

            // advance counts left rotations of the queue. A step of -1 gives 2, so piece i takes
            // the old colour of piece i+2. A step of +1 gives 12 - 2 = 10, so piece i takes the
            // colour of piece i-2 (mod 12).
            if (chunksAdvanced < 0)
            {
                advance = chunksAdvanced * -1 * 2;
            }
            else
            {
                advance = 12 - chunksAdvanced * 2;
            }


            // Moving the front colour to the back advance times rotates the queue left. CopyTo
            // then writes it front first into the array.
            for (int i = 0; i < advance; i++)
            {
                Color tempPiezaColor = tempPiezaColors.Dequeue();
                tempPiezaColors.Enqueue(tempPiezaColor);
            }

            tempPiezaColors.CopyTo(tempPiezaColorsList, 0);

            for (int i = 0; i < 12; i++)
            {
                piezas[i].GetComponent<SpriteRenderer>().color = tempPiezaColorsList[i];
            }

        }

        // The controller is notified even when no step was taken.
        ControllerPuzzle10.instance.OnCircleUpdated(id);

        // The rotation is reset because the recoloured pieces now show the result.
        this.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}
