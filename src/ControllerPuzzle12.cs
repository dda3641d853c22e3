/*
 * Runs a grid-maze puzzle in which the player stands on one tile of an 8x8 grid, faces one of four
 * orientations, and sees what lies ahead as sprites. Initialize picks one of four hard-coded
 * layouts into data. UpdateImages then scans from the current tile in the facing and the opposite
 * direction through GetResultFrom, and turns those step counts into sprites, the hint and the
 * advance button's state. ChangeOrientation and TryAdvance, driven by input, change the shared
 * position and orientation and refresh the view behind a fade. Stepping against the exit side, or
 * a bypass, calls DoWin, which queues the puzzle-end event two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class ControllerPuzzle12 : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the one surviving controller; the gamepad script calls ChangeOrientation and
	/// TryAdvance through it.
	/// </summary>
	public static ControllerPuzzle12 instance;
	public Text orientationText;
	public Text situationText;
	public Text warningText;

	/// <summary>
	/// Indexed [column,row]. Each tile holds one wall code per side, read as northWall, southWall,
	/// eastWall and westWall by the scans, or through GetData(orientation) for the side being
	/// faced.
	/// </summary>
	public TileData[,] data;

	public Image quinnReflexImage;
	public Image backgroundImage;
	public Image mirrorGlassImage;
	public MirrorQuinnImage backQuinnImage;
	public Sprite backgroundInfinityImage;
	public Sprite backgroundSalidaImage;
	public FrontQuinnImages frontQuinnImages;
	public FrontQuinnImages backgroundImages;
	public FrontQuinnImages salidasImages;
	public FrontQuinnImages mirrorGlassImages;
	public Sprite[] hintImages;
	public QuinnImagesGirado quinnImagesGirado;
	public CanvasGroup fader;
	public CanvasGroup reflectionsHolder;

	/// <summary>
	/// Wall codes stored in TileData. MARCO and the four PROXIMITY codes are crossable in
	/// AllowCross and are counted as steps by the scans. ESPEJO stops both. ENTRADA and SALIDA also
	/// stop both, but flag the scan result. Only their distinctness matters, since they are matched
	/// in switch statements.
	/// </summary>
	const int MARCO = 1;
	const int ESPEJO = 0;
	const int ENTRADA = 100;
	const int SALIDA = 200;

    /// <summary>
    /// Crossable codes that also show hintImages[0] to [3] when the side the player faces on the
    /// current tile carries them.
    /// </summary>
    const int PROXIMITY1 = 300;
    const int PROXIMITY2 = 400;
    const int PROXIMITY3 = 500;
    const int PROXIMITY4 = 600;

	/// <summary>
	/// Grid size. data is allocated from these, and the forward scans use them as exclusive bounds,
	/// so every tile up to them must be filled or a scan dereferences a null entry.
	/// </summary>
	int columns = 8;
	int rows = 8;

	/// <summary>
	/// Set once in Initialize to a value from 0 to 3, one per case in ChooseLaberinth.
	/// </summary>
	public int randomLaberinthType;

	/// <summary>
	/// These starting values are replaced by Initialize, which puts the player at column 0, row 0.
	/// currentSteps keeps -1 only until the first UpdateImages.
	/// </summary>
	int currentColumn;
	int currentRow = 3;
	int currentSteps = -1;
	/// <summary>
	/// Codes as used by the scans and TryAdvance: 1 moves toward row 0, 2 toward higher rows, 3
	/// toward higher columns, and 4 toward column 0.
	/// </summary>
	Orientation orientation;
	bool isWin;
	/// <summary>
	/// True while a turn's fade runs, so ChangeOrientation drops further turn requests until the
	/// fade back out completes.
	/// </summary>
	bool isMoving;
	Vector3 originalReflectionsPosition;

	public GameObject hint;
	public RectTransform brujulaRectTransform;
	public GameObject advanceButton;

	void Awake(){
		
		// The result includes this object, so a count above one means another controller already
		// exists. The newcomer destroys itself before Initialize, leaving state and the event
		// listener with a single instance.
		if(FindObjectsOfType(GetType()).Length > 1){
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		Initialize();

	}

	void Update(){
		// DoWin runs again on each frame in which GameSettings reports the bypass, and each call
		// schedules another delayed end event.
		if(GameSettings.instance != null)
            if (GameSettings.instance.CheckBaypassPuzzle())
                DoWin();
		
	}

	void OnDestroy(){
		// Pairs with the AddListener in Initialize.
		EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
	}
    void Initialize()
    {
		warningText.enabled = false;
    	isWin = false;
    	isMoving = false;
    	
		hint.SetActive(false);
		// Captures the reflection holder's starting local position before any tween can move it.
		originalReflectionsPosition = reflectionsHolder.transform.localPosition;
    	// The array must exist before ChooseLaberinth fills it and before UpdateImages reads the
    	// start tile.
    	data = new TileData[columns,rows];
    	currentColumn = 0;
		currentRow = 0;
		orientation = new Orientation();
    	// The player starts facing orientation 2, so the first scan runs toward higher rows.
    	orientation.currentOrientation = 2;
		// The integer overload excludes the upper bound, giving 0 to 3, which matches the four
		// layouts.
		randomLaberinthType = UnityEngine.Random.Range(0,4);

    	ChooseLaberinth(randomLaberinthType);
    	EventManager.Instance.AddListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
    	orientationText.text = GetOrientationText();
		situationText.text = GetSituationText();
		
		// Runs last because it needs data, the position and the orientation. It also sets
		// currentSteps, which ChangeOrientation's turned sprites depend on.
		UpdateImages();
    }

	void OnBypassPuzzleEvent (BypassPuzzleEvent e){
		DoWin();
	}
    /// <summary>
    /// Each case writes all 64 tiles as data[column,row] with four wall codes. Each layout puts
    /// ENTRADA as the first code of tile (0,0), has one SALIDA tile, and uses every PROXIMITY code
    /// at least once. Moving and scanning read only the side of the tile being left, so a
    /// neighbour's facing side plays no part in crossing in that direction.
    /// </summary>
    void ChooseLaberinth(int laberinthNumber){
		
    	switch (laberinthNumber){
            // SALIDA sits on tile (5,7) in this layout.
            case 0:
		    	data[0,0] = new TileData(ENTRADA,MARCO,ESPEJO,ESPEJO);
		    	data[0,1] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,2] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,3] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[0,4] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[0,5] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[0,6] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,7] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);

		    	data[1,0] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[1,1] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[1,2] = new TileData(ESPEJO,MARCO,PROXIMITY1,ESPEJO);
		    	data[1,3] = new TileData(MARCO,MARCO,ESPEJO,MARCO);
		    	data[1,4] = new TileData(MARCO,MARCO,PROXIMITY1,ESPEJO);
		    	data[1,5] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[1,6] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[1,7] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);

		    	data[2,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,1] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,2] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,3] = new TileData(ESPEJO,ESPEJO,MARCO,ESPEJO);
		    	data[2,4] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,5] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[2,6] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[2,7] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);

		    	data[3,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[3,1] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[3,2] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[3,3] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[3,4] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[3,5] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[3,6] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[3,7] = new TileData(MARCO,ESPEJO,ESPEJO,ESPEJO);

		    	data[4,0] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[4,1] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[4,2] = new TileData(ESPEJO,ESPEJO,MARCO,ESPEJO);
		    	data[4,3] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[4,4] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[4,5] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[4,6] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[4,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);

		    	data[5,0] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[5,1] = new TileData(PROXIMITY2,ESPEJO,ESPEJO,MARCO);
		    	data[5,2] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[5,3] = new TileData(MARCO,MARCO,ESPEJO,MARCO);
		    	data[5,4] = new TileData(MARCO,PROXIMITY3,MARCO,ESPEJO);
		    	data[5,5] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[5,6] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[5,7] = new TileData(ESPEJO,SALIDA,MARCO,ESPEJO);

		    	data[6,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[6,1] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[6,2] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[6,3] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[6,4] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[6,5] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[6,6] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[6,7] = new TileData(MARCO,ESPEJO,MARCO,MARCO);

		    	data[7,0] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[7,1] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[7,2] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[7,3] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[7,4] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[7,5] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[7,6] = new TileData(MARCO,PROXIMITY4,ESPEJO,MARCO);
		    	data[7,7] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
			break;

	    	// SALIDA sits on tile (7,6) in this layout.
	    	case 1:
		    	data[0,0] = new TileData(ENTRADA,MARCO,ESPEJO,ESPEJO);
		    	data[0,1] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[0,2] = new TileData(ESPEJO,MARCO,ESPEJO,ESPEJO);	
		    	data[0,3] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,4] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[0,5] = new TileData(ESPEJO,MARCO,ESPEJO,ESPEJO);
		    	data[0,6] = new TileData(MARCO,MARCO,MARCO,ESPEJO);
		    	data[0,7] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);

		    	data[1,0] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[1,1] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[1,2] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[1,3] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[1,4] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[1,5] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[1,6] = new TileData(MARCO,ESPEJO,MARCO,MARCO);
		    	data[1,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);

		    	data[2,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,1] = new TileData(ESPEJO,MARCO,ESPEJO,ESPEJO);
		    	data[2,2] = new TileData(MARCO,ESPEJO,MARCO,PROXIMITY1);
		    	data[2,3] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[2,4] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[2,5] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,6] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);

		    	data[3,0] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[3,1] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[3,2] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);	
		    	data[3,3] = new TileData(ESPEJO,PROXIMITY2,ESPEJO,MARCO);
		    	data[3,4] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[3,5] = new TileData(MARCO,ESPEJO,MARCO,MARCO);
		    	data[3,6] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);
		    	data[3,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);

		    	data[4,0] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[4,1] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[4,2] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[4,3] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[4,4] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[4,5] = new TileData(ESPEJO,PROXIMITY3,ESPEJO,MARCO);
		    	data[4,6] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[4,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);

		    	data[5,0] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[5,1] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[5,2] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);	
		    	data[5,3] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[5,4] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[5,5] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[5,6] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[5,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);

		    	data[6,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[6,1] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[6,2] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);	
		    	data[6,3] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[6,4] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[6,5] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[6,6] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[6,7] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);

		    	data[7,0] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);
		    	data[7,1] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[7,2] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);	
		    	data[7,3] = new TileData(MARCO,MARCO,ESPEJO,MARCO);
		    	data[7,4] = new TileData(MARCO,ESPEJO,ESPEJO,PROXIMITY4);
		    	data[7,5] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[7,6] = new TileData(MARCO,ESPEJO,SALIDA,MARCO);
		    	data[7,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);
		    	break;
		    // SALIDA sits on tile (6,7) in this layout.
		    case 2:	
		    	data[0,0] = new TileData(ENTRADA,MARCO,ESPEJO,ESPEJO);
		    	data[0,1] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,2] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[0,3] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[0,4] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[0,5] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[0,6] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,7] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);

		    	data[1,0] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[1,1] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[1,2] = new TileData(MARCO,MARCO,ESPEJO,MARCO);
		    	data[1,3] = new TileData(MARCO,ESPEJO,ESPEJO,PROXIMITY1);	
		    	data[1,4] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[1,5] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[1,6] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[1,7] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);

		    	data[2,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,1] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[2,2] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[2,3] = new TileData(MARCO,ESPEJO,PROXIMITY2,ESPEJO);	
		    	data[2,4] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,5] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[2,6] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[2,7] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);

		    	data[3,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[3,1] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[3,2] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);	
		    	data[3,3] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[3,4] = new TileData(ESPEJO,PROXIMITY2,ESPEJO,MARCO);
		    	data[3,5] = new TileData(MARCO,MARCO,MARCO,ESPEJO);
		    	data[3,6] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[3,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);

		    	data[4,0] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[4,1] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[4,2] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);	
		    	data[4,3] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[4,4] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[4,5] = new TileData(PROXIMITY3,ESPEJO,ESPEJO,MARCO);
		    	data[4,6] = new TileData(ESPEJO,MARCO,ESPEJO,ESPEJO);
		    	data[4,7] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);

		    	data[5,0] = new TileData(ESPEJO,ESPEJO,MARCO,ESPEJO);
		    	data[5,1] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[5,2] = new TileData(MARCO,ESPEJO,ESPEJO,PROXIMITY1);	
		    	data[5,3] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[5,4] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[5,5] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[5,6] = new TileData(MARCO,ESPEJO,PROXIMITY4,ESPEJO);
		    	data[5,7] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);

		    	data[6,0] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[6,1] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[6,2] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[6,3] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[6,4] = new TileData(MARCO,ESPEJO,ESPEJO,PROXIMITY3);
		    	data[6,5] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[6,6] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[6,7] = new TileData(MARCO,SALIDA,MARCO,MARCO);

		    	data[7,0] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);
		    	data[7,1] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[7,2] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[7,3] = new TileData(ESPEJO,MARCO,ESPEJO,ESPEJO);
		    	data[7,4] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[7,5] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[7,6] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[7,7] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	break;	    	
		    // SALIDA sits on tile (6,7) in this layout.
		    case 3:
		    	data[0,0] = new TileData(ENTRADA,ESPEJO,MARCO,ESPEJO);
		    	data[0,1] = new TileData(ESPEJO,MARCO,ESPEJO,ESPEJO);
		    	data[0,2] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,3] = new TileData(MARCO,MARCO,MARCO,ESPEJO);
		    	data[0,4] = new TileData(MARCO,ESPEJO,PROXIMITY1,ESPEJO);
		    	data[0,5] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[0,6] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[0,7] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);

		    	data[1,0] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[1,1] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[1,2] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[1,3] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[1,4] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[1,5] = new TileData(MARCO,MARCO,ESPEJO,MARCO);
		    	data[1,6] = new TileData(MARCO,ESPEJO,ESPEJO,ESPEJO);
		    	data[1,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);

		    	data[2,0] = new TileData(ESPEJO,ESPEJO,MARCO,ESPEJO);
		    	data[2,1] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[2,2] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[2,3] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[2,4] = new TileData(PROXIMITY2,ESPEJO,ESPEJO,MARCO);
		    	data[2,5] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[2,6] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[2,7] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);

		    	data[3,0] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[3,1] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[3,2] = new TileData(MARCO,ESPEJO,MARCO,ESPEJO);
		    	data[3,3] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[3,4] = new TileData(ESPEJO,MARCO,ESPEJO,ESPEJO);
		    	data[3,5] = new TileData(MARCO,ESPEJO,MARCO,MARCO);
		    	data[3,6] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[3,7] = new TileData(MARCO,ESPEJO,ESPEJO,ESPEJO);

		    	data[4,0] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);
		    	data[4,1] = new TileData(ESPEJO,ESPEJO,MARCO,ESPEJO);
		    	data[4,2] = new TileData(ESPEJO,MARCO,MARCO,MARCO);
		    	data[4,3] = new TileData(MARCO,MARCO,ESPEJO,MARCO);
		    	data[4,4] = new TileData(MARCO,ESPEJO,PROXIMITY3,ESPEJO);
		    	data[4,5] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[4,6] = new TileData(MARCO,MARCO,MARCO,ESPEJO);
		    	data[4,7] = new TileData(MARCO,ESPEJO,PROXIMITY4,ESPEJO);

		    	data[5,0] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[5,1] = new TileData(MARCO,MARCO,PROXIMITY3,MARCO);
		    	data[5,2] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[5,3] = new TileData(ESPEJO,ESPEJO,MARCO,ESPEJO);
		    	data[5,4] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[5,5] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[5,6] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[5,7] = new TileData(ESPEJO,ESPEJO,MARCO,MARCO);

		    	data[6,0] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[6,1] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[6,2] = new TileData(MARCO,MARCO,MARCO,ESPEJO);
		    	data[6,3] = new TileData(MARCO,ESPEJO,MARCO,MARCO);
		    	data[6,4] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[6,5] = new TileData(ESPEJO,MARCO,MARCO,ESPEJO);
		    	data[6,6] = new TileData(MARCO,ESPEJO,PROXIMITY4,ESPEJO);
		    	data[6,7] = new TileData(ESPEJO,SALIDA,MARCO,MARCO);

		    	data[7,0] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[7,1] = new TileData(ESPEJO,ESPEJO,ESPEJO,ESPEJO);
		    	data[7,2] = new TileData(ESPEJO,ESPEJO,ESPEJO,MARCO);
		    	data[7,3] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[7,4] = new TileData(MARCO,MARCO,ESPEJO,ESPEJO);
		    	data[7,5] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	data[7,6] = new TileData(ESPEJO,MARCO,ESPEJO,MARCO);
		    	data[7,7] = new TileData(MARCO,ESPEJO,ESPEJO,MARCO);
		    	break;
		    // Reached only for numbers outside 0 to 3, which Initialize never passes; every tile
		    // would then remain null.
		    default:
	    	break;
    	}
    }

    /// <summary>
    /// Rebuilds the whole view from the current tile and orientation. It is called at start and at
    /// the opaque point of each fade, so sprite swaps stay hidden.
    /// </summary>
    void UpdateImages()
    {
		int currentOrientation = orientation.currentOrientation;
    	// The wall code on the side the player is facing, on the tile they stand on.
    	int tileData = data[currentColumn,currentRow].GetData(currentOrientation);

		// The hint depends only on the faced side of the current tile, not on anything further
		// along the scan.
		switch(tileData){
			case PROXIMITY1:
				hint.SetActive(true);
			    hint.GetComponent<Image>().sprite = hintImages[0];
			break;
			case PROXIMITY2:
				hint.SetActive(true);
			    hint.GetComponent<Image>().sprite = hintImages[1];
			break;
			case PROXIMITY3:
				hint.SetActive(true);
			    hint.GetComponent<Image>().sprite = hintImages[2];
			break;
			case PROXIMITY4:
				hint.SetActive(true);
			    hint.GetComponent<Image>().sprite = hintImages[3];
			break;
			default:
				hint.SetActive(false);
			break;
		}

		// The front scan follows the faced direction and the back scan the opposite one. Their
		// flags and counts together choose the background.
		Result frontResult = GetResultFrom(currentOrientation);
    	Result backResult = GetResultFrom(orientation.GetBackOrientation());

    	// Kept so ChangeOrientation can pick turned reflection sprites from the view that was last
    	// shown.
    	currentSteps = frontResult.steps;
    	
    	// A count of 0 means the faced side of the current tile is not crossable. The button stays
    	// visible when that side is SALIDA, so pressing it still reaches DoWin through TryAdvance.
    	if(currentSteps == 0 && !frontResult.isSalida){
    		advanceButton.SetActive(false);
    	}else{
    		advanceButton.SetActive(true);
    	}
    	
    	quinnReflexImage.sprite = frontQuinnImages.GetSprite(frontResult.steps);
    	quinnReflexImage.enabled = true;
    	mirrorGlassImage.sprite = mirrorGlassImages.GetSprite(frontResult.steps);
    	mirrorGlassImage.enabled = true;

    	// Entrance flags are checked before exit flags, so if one scan ends at ENTRADA and the
    	// other at SALIDA, the entrance background is used.
    	if(backResult.isEntrada || frontResult.isEntrada){

    		if(backResult.isEntrada){
    			// Entrance behind: the sprite index is the total corridor length. For example, 1
    			// step ahead plus 2 behind gives GetSprite(3).
    			backgroundImage.sprite = backgroundImages.GetSprite(frontResult.steps+backResult.steps);	
    		}else{
    			// Entrance straight ahead: the wall shows the entrance view, so the reflection and
    			// the glass are hidden.
    			backgroundImage.sprite = backgroundImages.GetSprite(frontResult.steps);
    			quinnReflexImage.enabled = false;
    			mirrorGlassImage.enabled = false;
    		}
    		
    	}else if(backResult.isSalida || frontResult.isSalida){
    		
    		if(backResult.isSalida){
    			backgroundImage.sprite = salidasImages.GetSprite(frontResult.steps+backResult.steps);
    		}else{
    			// Exit straight ahead: this only shows the win state. The end event comes from
    			// DoWin when TryAdvance meets SALIDA.
    			backgroundImage.sprite = salidasImages.GetSprite(frontResult.steps);
    			warningText.enabled = true;
    			warningText.text = "WIN!!";
    			isWin = true;
    			quinnReflexImage.enabled = false;
    			mirrorGlassImage.enabled = false;
    		}
    		
    	}else{
    		// Reached when neither scan ended at ENTRADA or SALIDA, that is, both stopped at
    		// ESPEJO or ran to the grid edge.
    		backgroundImage.sprite = backgroundInfinityImage;
    	}

    	// Tweens the compass to the angle for the current orientation over SPEED. A name other
    	// than these four leaves it where it is.
    	switch(orientation.GetOrientationName()){
    		case "WEST":
    			brujulaRectTransform.DORotate(new Vector3(0,0,90),SPEED).SetEase(Ease.OutQuad);
    		break;
    		case "EAST":
    			brujulaRectTransform.DORotate(new Vector3(0,0,-90),SPEED).SetEase(Ease.OutQuad);
    		break;
    		case "NORTH":
    			brujulaRectTransform.DORotate(new Vector3(0,0,0),SPEED).SetEase(Ease.OutQuad);
    		break;
    		case "SOUTH":
    			brujulaRectTransform.DORotate(new Vector3(0,0,-180),SPEED).SetEase(Ease.OutQuad);
    		break;
    	}
    	

    }


    /// <summary>
    /// Dispatches to the row or column scan. Any code outside 1 to 4 returns a new Result without
    /// scanning.
    /// </summary>
    Result GetResultFrom(int currOrient)
    {
    	Result result = new Result();
    
    	if(currOrient == 1 || currOrient == 2){
    		result = GetVerticalResult(currOrient);
    	}else if(currOrient == 3 || currOrient == 4){
    		result = GetHorizontalResult(currOrient);
    	}
		return result;
    }

    /// <summary>
    /// Walks within currentColumn from currentRow toward row 0 (orientation 1, northWall) or toward
    /// the last row (orientation 2, southWall). It counts crossable sides until the first ESPEJO,
    /// SALIDA or ENTRADA. For example, at row 2 facing 1, with northWall MARCO at rows 2 and 1 and
    /// ESPEJO at row 0, steps is 2 and no flag is set.
    /// </summary>
    Result GetVerticalResult(int currOrient)
    {
    	int i = currentRow;
    	int range = -1;
    	int steps = 0;
    	// Stays true while the scan continues. Once a stopping side sets it false, the remaining
    	// loop iterations do nothing.
    	bool someWallFound = true;
    	Result result = new Result();

    	if(currOrient == 1){
    		range = 0;
    		for(i = currentRow; i >= range; i--){
    			if(someWallFound){
		    		switch(data[currentColumn,i].northWall){
		    			case MARCO:
		    			case PROXIMITY1:
				    	case PROXIMITY2:
				    	case PROXIMITY3:
				    	case PROXIMITY4:
		    				steps ++;
		    			break;
		    			case ESPEJO:
		    				someWallFound = false;
		    			break;
		    			// A stopping side sets its flag but is not counted as a step.
		    			case SALIDA:
		    				result.isSalida = true;
		    				someWallFound = false;
		    			break;
		    			case ENTRADA:
		    				result.isEntrada = true;
		    				someWallFound = false;
		    			break;
		    		}
		    	}
    		}
    		
    	}else{ // if(currOrient == 2)
    		
    		// rows is an exclusive bound, so a corridor crossable to the edge ends at the last row
    		// with no flag set.
    		range = rows;
    		for(i = currentRow; i < range; i++){
    			if(someWallFound){
		    		switch(data[currentColumn,i].southWall){
		    			case MARCO:
		    			case PROXIMITY1:
				    	case PROXIMITY2:
				    	case PROXIMITY3:
				    	case PROXIMITY4:
		    				steps ++;
		    			break;
		    			case ESPEJO:
		    				someWallFound = false;
		    			break;
		    			case SALIDA:
		    				result.isSalida = true;
		    				someWallFound = false;
		    			break;
		    			case ENTRADA:
		    				result.isEntrada = true;
		    				someWallFound = false;
		    			break;
		    		}
		    	}
    		}
    	}

    	result.steps = steps;
    	return result;
    }

    /// <summary>
    /// Same scan along currentRow: orientation 4 reads westWall toward column 0, and orientation 3
    /// reads eastWall toward the last column. Counting and stopping follow the same rules as the
    /// vertical scan.
    /// </summary>
    Result GetHorizontalResult(int currOrient)
    {
    	int i = currentColumn;
    	int range = -1;
    	int steps = 0;
    	bool someWallFound = true;
    	Result result = new Result();

    	if(currOrient == 4){
    		range = 0;
    		for(i = currentColumn; i >= range; i--){
    			if(someWallFound){
		    		switch(data[i,currentRow].westWall){
		    			case MARCO:
		    			case PROXIMITY1:
				    	case PROXIMITY2:
				    	case PROXIMITY3:
				    	case PROXIMITY4:
		    				steps ++;
		    			break;
		    			case ESPEJO:
		    				someWallFound = false;
		    			break;
		    			case SALIDA:
		    				result.isSalida = true;
		    				someWallFound = false;
		    			break;
		    			case ENTRADA:
		    				result.isEntrada = true;
		    				someWallFound = false;
		    			break;
		    		}
		    	}
    		}
    		
    	}else{ // if(currOrient == 3)
    		
    		// columns is an exclusive bound, so a fully crossable row ends at the grid edge with
    		// no flag.
    		range = columns;
    		for(i = currentColumn; i < range; i++){
    			if(someWallFound){
		    		switch(data[i,currentRow].eastWall){
		    			case MARCO:
		    			case PROXIMITY1:
				    	case PROXIMITY2:
				    	case PROXIMITY3:
				    	case PROXIMITY4:
		    				steps ++;
		    			break;
		    			case ESPEJO:
		    				someWallFound = false;
		    			break;
		    			case SALIDA:
		    				result.isSalida = true;
		    				someWallFound = false;
		    			break;
		    			case ENTRADA:
		    				result.isEntrada = true;
		    				someWallFound = false;
		    			break;
		    		}
		    	}
    		}

    	}

    	result.steps = steps;
    	return result;
    }

    string GetSituationText()
    {
    	// Formats as column then row, for example "3,5".
    	return currentColumn+","+currentRow;
	}
	
	string GetOrientationText()
    {
    	return orientation.GetOrientationName();
    }

	/// <summary>
	/// Shared duration for each fade half and the compass tween, so one turn takes two SPEED
	/// periods.
	/// </summary>
	public static float SPEED = 0.35f;
    /// <summary>
    /// A direction of 1 turns right; any other value turns left.
    /// </summary>
    public void ChangeOrientation(int direction)
    {	
		if(isMoving)
			return;

		isMoving = true;

		if(direction == 1)
		{
			backQuinnImage.LookRight();
			// Indexed by currentSteps + 1, taken from the view shown before the turn. A zero-step
			// view therefore uses index 1.
			quinnReflexImage.sprite = quinnImagesGirado.GetRight(currentSteps+1);
		}else{
			backQuinnImage.LookLeft();
			quinnReflexImage.sprite = quinnImagesGirado.GetLeft(currentSteps+1);
		}

		// The orientation and its label change at once, but images only change once the fader is
		// fully opaque.
		orientation.ChangeOrientation(direction);
		orientationText.text = GetOrientationText();

		fader.DOFade(1f, SPEED).OnComplete(()=>{
			// Stops any running tweens on the reflection holder without completing them, before
			// the new view is drawn.
			DOTween.Kill(reflectionsHolder.gameObject.transform,false);
			UpdateImages();
			fader.DOFade(0f, SPEED).OnComplete(()=>{
				// Turns are accepted again only after the fade back out finishes.
				isMoving = false;
			});
		});

    }

    /// <summary>
    /// Has no isMoving guard, so it can run during a turn's fade. The move decision uses the
    /// orientation already set by that turn.
    /// </summary>
    public void TryAdvance()
    {
    
    	int currColumn = currentColumn;
    	int currRow = currentRow;
    	TileData tileData = data[currentColumn,currentRow];
    	bool advance = false;
    	bool win = false;
    	int currOrient = orientation.currentOrientation;
    	print("currOrient "+ currOrient);
    	// Each branch checks only the current tile's side in the faced direction and computes the
    	// neighbour's coordinates.
    	if(currOrient == 1){
    		if(AllowCross(tileData.GetData(currOrient))){
    			advance = true;
    			currRow = currentRow - 1;
    		}
    	}else if(currOrient == 2){
    		if(AllowCross(tileData.GetData(currOrient))){
    			advance = true;
    			currRow = currentRow + 1;
    		}
    	}else if(currOrient == 3){
    		if(AllowCross(tileData.GetData(currOrient))){
    			advance = true;
    			currColumn = currentColumn + 1;
    		}
    	}else if(currOrient == 4){
    		if(AllowCross(tileData.GetData(currOrient))){
    			advance = true;
    			currColumn = currentColumn - 1;
    		}
    	}

    	// SALIDA is not crossable, so advance stays false here. The else branch below then shows
    	// the win text.
    	if(tileData.GetData(currOrient) == SALIDA){
    		win = true;
			DoWin();
    	}

    	// The position and label are committed at once, while the images switch at the fader's
    	// opaque point.
    	if(advance){
    		warningText.enabled = false;
    		currentColumn = currColumn;
			currentRow = currRow;
			situationText.text = GetSituationText();
			fader.DOFade(1f, SPEED).OnComplete(()=>{
				UpdateImages();
				fader.DOFade(0f, SPEED);
			});
		}else{
			// A blocked move shows warningText with whatever text it already holds, unless this
			// press reached the exit.
			warningText.enabled = true;
			if(win){
				warningText.text = "WIN!!";	
			}
		}
		
    }

	void DoWin (){

		// The sound plays at once. The end event follows two seconds later through Invoke, which
		// finds SetDelayedPuzzleWin by its name string, so renaming that method breaks the win.
		GeneralAudioHolder.instance.PlayEffect("puzzle_light_correct_side");

		Invoke("SetDelayedPuzzleWin",2f);
	}

    /// <summary>
    /// True only for MARCO and the PROXIMITY codes. ESPEJO, ENTRADA, SALIDA and any other value
    /// block the move.
    /// </summary>
    bool AllowCross(int tileData)
    {
    	bool result = false;
    	switch(tileData){
    		case MARCO:
            case PROXIMITY1:
	    	case PROXIMITY2:
	    	case PROXIMITY3:
	    	case PROXIMITY4:
    			result = true;
    		break;
    	}
		
    	return result;
    }

    public void SetDelayedPuzzleWin()
    {
		// Queues the end event with true and 12 as its arguments.
		EventManager.Instance.QueueEvent(new PuzzleEndEvent(true,12));
    }
}
