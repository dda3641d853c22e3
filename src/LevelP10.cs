/*
 * Circle-rotation puzzle level in which each circle has four pieces. Pressing a circle hides the
 * neighbour pieces linked to it; an update then copies the pressed circle's own piece sprites onto
 * those pieces and checks every circle against its winning sprite names. CircleP10 and
 * CollisionP10 say which neighbour piece is linked to which own piece, and CircleWinTypes lists
 * the expected sprite name per piece. OnCirclePressed must run before OnCircleUpdated, since it
 * sets the collision list and pressed-circle ID that the update reads. Show fades everything in
 * and notifies ControllerPuzzle10; Hide fades out and then deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Expected sprite names for pieces 0..3 of circle circleID; CheckForWin compares them with the
/// names of the piece sprites.
/// </summary>
public class CircleWinTypes
{
    public int circleID;
    public string pieza1Type;
    public string pieza2Type;
    public string pieza3Type;
    public string pieza4Type;

    public CircleWinTypes(int _circleID, string _pieza1Type, string _pieza2Type, string _pieza3Type, string _pieza4Type)
    {
        circleID = _circleID;
        pieza1Type = _pieza1Type;
        pieza2Type = _pieza2Type;
        pieza3Type = _pieza3Type;
        pieza4Type = _pieza4Type;
    }
}

/// <summary>
/// Like CircleP10 but with room for twelve collisions.
/// </summary>
public class CircleAdvancedP10 {
	public CollisionP10[] collisions;
	public int id;
	public int collissionsPoint;
	
	public CircleAdvancedP10 (int _id = -1) {
		id = _id;
		collisions = new CollisionP10[12];
		collissionsPoint = 0;
	}

	/// <summary>
	/// Writes into the next free slot; a thirteenth call would index past the array.
	/// </summary>
	public void AddCollision (int circleName, int circlePart, int ownPart) {
		collisions[collissionsPoint] = new CollisionP10(circleName, circlePart, ownPart);
		collissionsPoint++;
	}
}

/// <summary>
/// Collision list of one circle, up to four entries; slots never filled stay null and are skipped
/// by the level's loops.
/// </summary>
public class CircleP10 {
    public CollisionP10[] collisions;
    public int id;
    public int collissionsPoint;

    public CircleP10(int _id = -1)
    {
        id = _id;
        collisions = new CollisionP10[4];
        collissionsPoint = 0;
    }

    /// <summary>
    /// Appends at collissionsPoint, so at most four calls per circle fit.
    /// </summary>
    public void AddCollision(int circleName, int circlePart, int ownPart)
    {
        collisions[collissionsPoint] = new CollisionP10(circleName, circlePart, ownPart);
        collissionsPoint++;
    }
}

/// <summary>
/// One link: piece circlePart of circle circleName is hidden when the owning circle is pressed and
/// later takes the sprite of that circle's piece ownPart; -1 means unset.
/// </summary>
public class CollisionP10{
    public int circleName;
    public int circlePart;
    public int ownPart;

    public CollisionP10(int _circleName = -1, int _circlePart = -1, int _ownPart = -1)
    {
        circleName = _circleName;
        circlePart = _circlePart;
        ownPart = _ownPart;
    }
}




public class LevelP10 : MonoBehaviour
{
    public GameObject[] circles;
    public HintController[] hintControllers;
    public SpriteRenderer[] hintsGrey;
    public Sprite hintGreyAlternate;
    public Sprite pieza4Alternate;
    public Sprite centerAlternate;

    /// <summary>
    /// circleCollisions, totalCircleParts, totalCircles and winSituation are not assigned in this
    /// class, yet Show, CheckForWin and the press handlers read them.
    /// </summary>
    protected CircleP10[] circleCollisions;
    protected int totalCircleParts;
    protected int totalCircles;
    protected CollisionP10[] currentCollisions;
    protected List<GameObject> colindantParts;
    protected CircleWinTypes[] winSituation;

    /// <summary>
    /// The pressed circle and its index, set by OnCirclePressed and used by OnCircleUpdated to find
    /// the source sprites.
    /// </summary>
    protected GameObject currentCirclePressed;
    protected int currentCirclePressedID;

    void Start()
    {
        Show();
    }

    /// <summary>
    /// Fades every piece, PRE hint and grey hint from alpha 0 to 1 over 1 s after a 1 s delay,
    /// first swapping named sprites for their alternates; POST hints are left at alpha 0.
    /// </summary>
    virtual public void Show()
    {
        float alpha = 1.0f;
        float delay = 1.0f;
        float delay2 = 1.0f;

        for (int i = 0; i < totalCircles; i++)
        {
            CircleIntreaction circle = circles[i].GetComponent<CircleIntreaction>();

            foreach (SpriteRenderer pieza in circle.piezasRenderer)
            {

                if (pieza.sprite.name == "pieza4")
                {
                    pieza.sprite = pieza4Alternate;
                }

                pieza.color = new Color(pieza.color.r, pieza.color.g, pieza.color.b, 0);

                pieza.DOFade(alpha, delay).SetDelay(delay2);
            }

        }

        for (int j = 0; j < hintControllers.Length; j++)
        {
            HintController hint = hintControllers[j];
            hint.hintPRE.color = new Color(hint.hintPRE.color.r, hint.hintPRE.color.g, hint.hintPRE.color.b, 0);
            hint.hintPRE.DOFade(alpha, delay).SetDelay(delay2);

            hint.hintPOST.color = new Color(hint.hintPOST.color.r, hint.hintPOST.color.g, hint.hintPOST.color.b, 0);
        }

        for (int j = 0; j < hintsGrey.Length; j++)
        {
            SpriteRenderer hintGrey = hintsGrey[j];

            switch (hintGrey.sprite.name)
            {
                case "hint_grey":
                    hintGrey.sprite = hintGreyAlternate;
                    break;
                case "Rotation_brown":
                    hintGrey.sprite = centerAlternate;
                    break;

            }

            hintGrey.color = new Color(hintGrey.color.r, hintGrey.color.g, hintGrey.color.b, 0);
            hintGrey.DOFade(0, 0.001f);
            hintGrey.DOFade(alpha, delay).SetDelay(delay2);
        }

        // Fires after delay2 (1 s), the moment the fade-ins begin, not when they finish at 2 s.
        StartCoroutine(NotifyShowEnded(delay2));
    }

    IEnumerator NotifyShowEnded(float delay)
    {
        yield return new WaitForSeconds(delay);
        ControllerPuzzle10.instance.OnShowEnded();
    }

    /// <summary>
    /// Fades pieces 0..3 of each circle and all hints to 0 over 1 s, then deactivates the object
    /// after the same second; each circle's piezasRenderer needs at least four entries.
    /// </summary>
    public virtual void Hide()
    {
        float alpha = 0f;

        for (int j = 0; j < totalCircles; j++)
        {
            CircleIntreaction circle = circles[j].GetComponent<CircleIntreaction>();
            SpriteRenderer[] pieces = circle.piezasRenderer;
            for (int i = 0; i < 4; i++)
            {
                SpriteRenderer pieza = pieces[i];
                pieza.DOFade(alpha, 1);
            }
        }

        for (int j = 0; j < hintControllers.Length; j++)
        {
            HintController hint = hintControllers[j];
            hint.hintPRE.DOFade(alpha, 1);
            hint.hintPOST.DOFade(alpha, 1);
        }

        for (int j = 0; j < hintsGrey.Length; j++)
        {
            SpriteRenderer hintGrey = hintsGrey[j];
            hintGrey.DOFade(alpha, 1);
        }

        // Invoke finds DoRemove by name, so renaming that method stops the deactivation without a
        // compile error.
        Invoke("DoRemove", 1f);
    }

    void DoRemove()
    {
        gameObject.SetActive(false);
    }

    protected string GetActualPieza4Name()
    {
        string nameG = "pieza4";

        if (ControllerPuzzle10.instance.isAlternatePuzzle)
            nameG = "pieza4_alternate";

        nameG = "pieza4_alternate";

        return nameG;
    }

    /// <summary>
    /// Reads the piece from the circle's CircleIntreaction.piezas; FindCircle does no bounds check,
    /// so a bad circleId throws.
    /// </summary>
    virtual protected GameObject FindPieceForCircle(int circleId, int pieceId)
    {

        GameObject circle = FindCircle(circleId);
        CircleIntreaction circleInteraction = circle.GetComponent<CircleIntreaction>();

        GameObject pieceG = circleInteraction.piezas[pieceId];

        return pieceG;
    }

    public GameObject FindCircle(int circleId)
    {
        return circles[circleId];
    }

    /// <summary>
    /// Uses the circle recorded by OnCirclePressed: for each link of that circle, the neighbour
    /// piece gets the sprite of the pressed circle's piece ownPart and is shown again, then the win
    /// check runs.
    /// </summary>
    public virtual void OnCircleUpdated(int circleID)
    {
        // currentCollisions must already be set by OnCirclePressed, and totalCircleParts must not
        // exceed its length, which is four for CircleP10.
        for (int i = 0; i < totalCircleParts; i++)
        {
            CollisionP10 collisionTemp = currentCollisions[i];
            if (collisionTemp != null)
            {
                int circleName = collisionTemp.circleName;
                int circlePart = collisionTemp.circlePart;

                GameObject alPrecionarPieceG = FindPieceForCircle(circleName, circlePart);

                int ownPart = collisionTemp.ownPart;
                GameObject pieceG = FindPieceForCircle(currentCirclePressedID, ownPart);
                // Example: link (circleName 1, circlePart 2, ownPart 0) makes piece 2 of circle 1
                // show the sprite of piece 0 of the pressed circle.
                alPrecionarPieceG.GetComponent<SpriteRenderer>().sprite = pieceG.GetComponent<SpriteRenderer>().sprite;
                alPrecionarPieceG.SetActive(true);
                colindantParts.Add(alPrecionarPieceG);
            }
        }

        CheckForWin();
    }

    /// <summary>
    /// Checks every circle even after a mismatch so each circle's CircleHintLink is refreshed; the
    /// level is won only if all checked circles match.
    /// </summary>
    public void CheckForWin()
    {
        bool hasWin = true;

        for (int i = 0; i < totalCircles; i++)
        {
            for (int j = 0; j < totalCircles; j++)
            {
                // Looks for the winSituation entry with circleID i among the first totalCircles
                // entries and stops at the first match; a circle with no entry is not checked and
                // does not block the win.
                CircleWinTypes circleTypes = winSituation[j];
                int circleID = circleTypes.circleID;
                if (circleID == i)
                {
                    bool testCircleWin = true;

                    for (int k = 0; k < totalCircleParts; k++)
                    {

                        GameObject partGameObject = FindPieceForCircle(circleID, k);

                        Sprite partSprite = partGameObject.GetComponent<SpriteRenderer>().sprite;

                        string spriteName = partSprite.name;
                        // Pieces 0..3 are compared with pieza1Type..pieza4Type; any k above 3
                        // matches no case and is not checked.
                        switch (k)
                        {
                            case 0:
                                if (spriteName != circleTypes.pieza1Type)
                                {
                                    hasWin = false;
                                    testCircleWin = false;
                                }
                                break;
                            case 1:
                                if (spriteName != circleTypes.pieza2Type)
                                {
                                    hasWin = false;
                                    testCircleWin = false;
                                }
                                break;
                            case 2:
                                if (spriteName != circleTypes.pieza3Type)
                                {
                                    hasWin = false;
                                    testCircleWin = false;
                                }
                                break;
                            case 3:
                                if (spriteName != circleTypes.pieza4Type)
                                {
                                    hasWin = false;
                                    testCircleWin = false;
                                }
                                break;
                        }
                    }

                    GameObject currentCircleObj = FindCircle(circleID);

                    CircleHintLink hintLink = currentCircleObj.GetComponent<CircleHintLink>();

                    // Circles without a CircleHintLink still count toward the win; they just get
                    // no hint update.
                    if (hintLink != null)
                    {
                        if (testCircleWin)
                            hintLink.Activate();
                        else
                            hintLink.Dectivate();
                    }
                    break;
                }

            }
        }


        if (hasWin)
        {
            ControllerPuzzle10.instance.OnLevelWin();
        }
        else
        {
            ControllerPuzzle10.instance.OnMovementNotForWin();
        }
    }

    /// <summary>
    /// Selects circleID's collision list, returns the previously pressed circle to z 0 and sets
    /// this one to z -1. It then hides each linked neighbour piece and records it in a fresh
    /// colindantParts list. If no circleCollisions entry has this id, only colindantParts changes,
    /// becoming empty.
    /// </summary>
    virtual public void OnCirclePressed(int circleID)
    {
        colindantParts = new List<GameObject>();
        for (int i = 0; i < totalCircles; i++)
        {
            CircleP10 temp = circleCollisions[i];
            if (temp.id == circleID)
            {
                currentCollisions = temp.collisions;

                if (currentCirclePressed != null)
                {
                    currentCirclePressed.transform.position = new Vector3(currentCirclePressed.transform.position.x, currentCirclePressed.transform.position.y, 0f);
                }

                GameObject selectedCircle = FindCircle(circleID);

                selectedCircle.transform.position = new Vector3(selectedCircle.transform.position.x, selectedCircle.transform.position.y, -1f);
                currentCirclePressed = selectedCircle;
                currentCirclePressedID = circleID;

                for (int j = 0; j < totalCircleParts; j++)
                {
                    CollisionP10 collisionTemp = currentCollisions[j];
                    if (collisionTemp != null)
                    {
                        int circleName = collisionTemp.circleName;
                        int circlePart = collisionTemp.circlePart;

                        GameObject alPrecionarPieceG = FindPieceForCircle(circleName, circlePart);

                        alPrecionarPieceG.SetActive(false);
                        colindantParts.Add(alPrecionarPieceG);
                    }
                }
            }
        }
    }
}
