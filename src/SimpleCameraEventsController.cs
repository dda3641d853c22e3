/*
 * Chooses the camera setup for each interlude and reacts to camera events raised while it plays.
 * SetupCameraForId stores the id and switches InteractiveCameraController on or off. It then picks
 * a mode, a boundary collider, and either character follow or a fixed spot. OnCameraEvent later
 * redirects the guided camera, and for one event it checks the stored id. All four camera
 * components are read from this GameObject, and both inspector arrays are indexed by casting
 * BoundaryId and TargetId, so their order must match those enums.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

//script usado para decidir durante las acciones interactivas qué posición de la cámara es usada
public class SimpleCameraEventsController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Other copies destroy themselves in Awake.
    /// </summary>
    public static SimpleCameraEventsController instance;


    [Header("Boundaries - Remember: Scaled to Base!")]
    public GameObject[] boundariesArray;

    [Header("Targets - Remember: Scaled to Base!")]
    public Transform[] targetsArray;

    /// <summary>
    /// Last id passed to SetupCameraForId. It is null until the first call, so the RS_Interlude2
    /// check in OnCameraEvent fails before any setup.
    /// </summary>
    private string currentInterludeId;

    private SmoothCharacterCamera cameraMovement;
    private CameraGuided cameraGuided;
    private CameraBoundary cameraBoundary;
    /// <summary>
    /// Written only through SetCameraMode and read by SetCameraCharacter to decide whether the
    /// follow camera keeps running.
    /// </summary>
    private CameraMode cameraMode;
    private InteractiveCameraController interactiveCamera;

    void Awake()
    {
        // Same single-instance check as InteractiveCameraController. Only the instance that claims
        // the static field fetches components and subscribes, so a destroyed duplicate never
        // listens.
        if (FindObjectsOfType(typeof(SimpleCameraEventsController)).Length > 1 && instance != null)
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
            return;
        }
        else
        {
            instance = this;
            // Every camera component is taken from this GameObject. A missing one stays null, and
            // the first setup or event that uses it throws.
            cameraMovement = GetComponent<SmoothCharacterCamera>();
            cameraGuided = GetComponent<CameraGuided>();
            cameraBoundary = GetComponent<CameraBoundary>();
            interactiveCamera = GetComponent<InteractiveCameraController>();

            // subscribe to events
            EventManager.Instance.AddListener<InterludeCameraEvent>(OnCameraEvent);
        }
    }

    void OnDestroy()
    {
        // Unsubscribes only while EventManager.Instance is still available.
        if (EventManager.Instance != null)
            EventManager.Instance.RemoveListener<InterludeCameraEvent>(OnCameraEvent);
    }

    public void SetupCameraForId(string interludeId, bool isInterlude)
    {
        currentInterludeId = interludeId;

        // This runs before the switch. The cases below then turn the follow camera on or off again
        // as they need, so the switch decides which camera finally moves.
        if (isInterlude)
        {
            interactiveCamera.TurnOnInteractiveCamera();
        }
        else
        {
            interactiveCamera.TurnOffInteractiveCamera();
        }

        // Follow cases call SetCameraCharacter(true), which snaps to the character and lets the
        // follow camera track it. Fixed cases do one of two things. SetCameraPosition jumps the
        // guided camera to a named target. SetCameraCharacter(true) snaps to the character and
        // then switches the follow camera off, leaving the view where it landed.
        switch (currentInterludeId)
        {

            case "RS_GoToFluorescentLights":
            case "RS_EntersOfficeWithKey":
            case "RS_EntersOfficeWithScrewdriver":
            case "RS_EntersOfficeFirstTime":
            case "RS_Interlude1":
            case "RS_Interlude2":
            case "RS_Interlude3":
            case "RS_PickKey":
            case "RS_Interlude5_ChaseCatFindKey":
            case "RS_Interlude5_ExploreTableFindKey":
            case "RS_LookThroughKeyHole":
            case "DS_DeathByFallingDoor":
            case "DS_DeathByCatAttack":
            case "DS_DeathByKeyboardStuck":
            case "RS_PeelingWallpaper":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                // A BoundaryId past the end of boundariesArray throws IndexOutOfRangeException, so
                // each id used here needs an entry at its position.
                SetCameraBoundary(boundariesArray[(int)BoundaryId.MAIN_ROOM]);
                SetCameraCharacter(true);
                break;


            case "DS_DeathByDisconnection":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.MAIN_ROOM]);
                // A fixed shot: the follow camera is turned off and the guided camera is placed on
                // the MAIN_1 target at once rather than moved there.
                SetCameraPosition(TargetId.MAIN_1);
                break;

            case "DS_DeathByPendulum":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.TOP_HOUSE]);
                SetCameraPosition(TargetId.OFFICE_DEATH_BY_PENDULUM);
                break;


            case "INTERLUDE_4_5":
            case "INTERLUDE_4_5_END":
            case "RS_BathroomToDesk":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                // Same follow setup as the main-room group, but clamped to the OFFICE_LAY_OUT
                // boundary.
                SetCameraBoundary(boundariesArray[(int)BoundaryId.OFFICE_LAY_OUT]);
                SetCameraCharacter(true);
                break;

            case "RS_OpenCurtains":
            case "RS_WC":
            case "RS_HittingAWall":
            case "RS_SitdownMainRoomAfterBookPuzzle":
            case "RS_LocustBattle":
            case "RS_UncoverBothClocks":
            case "RS_BringBookToOffice":
            case "RS_TackleKidnapper":
            case "RS_WalkAndSeatSofa":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                // The ALL boundary is also the one the default case uses for unknown ids.
                SetCameraBoundary(boundariesArray[(int)BoundaryId.ALL]);
                SetCameraCharacter(true);
                break;

            case "RS_WritingAtDesk":
                // No boundary is set here, so whatever boundary the previous setup or event left
                // stays active. With FIXED mode the camera snaps to the character and then holds
                // still.
                SetCameraMode(CameraMode.FIXED);
                SetCameraCharacter(true); 
                break;


            case "RS_AtticFinishEnters":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.TOP_HOUSE]);
                SetCameraPosition(TargetId.STAIRS_UP);
                break;

            case "RS_OpenAtticHatch":
            case "RS_AtticOpenTrunk":
            case "RS_GunAnubisBelial":
            case "RS_GunAnubisOscar":
            case "RS_GunAnubisMittens":
            case "RS_GreenhouseOpenWindow":
            case "RS_GreenhouseLeaveWindow":
            case "RS_RoofMoonContemplating":
            case "DS_DeathByAbyss":
            case "DS_DeathByWindowBreaks":
            case "RS_AtticFindAnubis":
            case "RS_GreenhouseFindNotePlant":
            case "RS_GreenhouseGotoFlowers":
            case "RS_RooftopPersecutionAndFall":
            case "RS_RooftopPersecutionAndMoonContemplation":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.TOP_HOUSE]);
                SetCameraCharacter(true);
                break;



            case "RS_AtticFindLantern":
            case "DS_DeathByDestroyDeviceAttic":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.TOP_HOUSE]);
                SetCameraPosition(TargetId.ATTIC);
                break;

            case "RS_AtticToGreenhouse":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.TOP_HOUSE]);
                SetCameraCharacter(true);
                break;

            case "RS_EnterFireplace":
            case "RS_Fireplace_To_Attic":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.TOP_HOUSE]);
                // Fixed mode with SetCameraCharacter makes the camera jump to the character's
                // current position and stop there, instead of being placed on a named target.
                SetCameraCharacter(true);
                break;

            case "RS_MoveFromRooftopToWall":
            case "RS_MoveFromGreenhouseToWall":
            case "DS_DeathByDestroyDeviceWall":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.PLUS_WALL]);
                SetCameraCharacter(true);
                break;

            case "RS_WallCrumbles":
            case "RS_WallCheck":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.PLUS_WALL]);
                SetCameraCharacter(true);
                break;



            case "RS_WallToKitchen":
            case "RS_KitchenOpenDevice":
            case "DS_DeathByFridge":
            case "RS_PickKnob":
            case "RS_OpenPantry":
            case "DS_DeathByDestroyDeviceKitchen":
            case "DS_DeathByKnifePantry":
            case "DS_DeathByHeartAttack":
            case "DS_DeathByDestroyDeviceLivingRoom":
            case "DS_DeathByDestroyDevice":
            case "DS_DeathByDestroyDevice2":
            case "RS_RemoveKitchenDebris":
            case "RS_EnterCellar":
            case "RS_DrinkWine":
            case "RS_EnterLivingFromKitchen":
            case "RS_EnterLivingFromCellar":
            case "INTERLUDE_11_12":
            case "INTERLUDE_11_12_END":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.HOUSE]);
                // SetCameraTarget starts a guided move toward the character at speed 150.
                // SetCameraCharacter on the next line then calls cameraGuided.TurnOff and hands
                // the view to the follow camera.
                SetCameraTarget(TargetId.CHARACTER, 150);
                SetCameraCharacter(true);
                break;

            case "RS_EnterLiving":
            case "RS_TVCrouch":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.HOUSE]);
                SetCameraPosition(TargetId.LIVINGROOM);
                break;

            //Dunes
            case "RS_DunesFlush":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.DUNES]);
                SetCameraPosition(TargetId.DUNES_ENTER_1);
                break;


            case "RS_EnterFountain":
            case "DS_DeathByDestroyDeviceHall":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.DUNES]);
                SetCameraPosition(TargetId.HALL_SPOT);
                break;

            // Same mode, boundary and spot as the RS_EnterFountain group.
            case "RS_EnterDunes":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.DUNES]);
                SetCameraPosition(TargetId.HALL_SPOT);
                break;

            //Labyrinth
            case "RS_DunesExit":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH]);
                SetCameraPosition(TargetId.DUNES_EXIT_1);
                break;

            case "RS_FountainExit":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH]);
                SetCameraPosition(TargetId.FOUNTAIN_EXIT);

                //hacemos el movimiento de cámara con un poco de retraso para que de tiempo a Main a recorrer parte del camino y se vea bien
                DOVirtual.DelayedCall(11.5f, delegate {
                    // Runs 11.5 seconds after setup as a guided move from the fixed FOUNTAIN_EXIT
                    // spot toward PRAYERS_SPOT_2 at speed 20. The tween returned by DelayedCall is
                    // not stored here.
                    SetCameraTarget(TargetId.PRAYERS_SPOT_2, 20);
                });
                break;


            case "DS_DeathByFountain":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.DUNES]);
                SetCameraPosition(TargetId.DEATH_FOUNTAIN);
                break;

            case "RS_KitchenIdle":
            case "DS_DeathByDunes":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.DUNES]);
                SetCameraCharacter(true);
                break;

            case "RS_EnterHall":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.DUNES]);
                SetCameraPosition(TargetId.LEAVING_LIVINGROOM);
                break;



            //Parts
            case "RS_WalkTunnel":
            case "DS_DeathByTunnelCollapse":
            case "DS_DeathByTunnelCollapseLeft":
            case "RS_HatchTrapDoor":
            case "RS_GetUpPolarBear":
            case "DS_DeathByDestroyDeviceTunnel":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.TUNNEL]);
                SetCameraCharacter(true);
                break;

            case "DS_DeathByGarbage":
            case "DS_DeathBySauna":
            case "DS_DeathByClimbWindow":
            case "DS_DeathByClimbVent":
            case "DS_DeathByFreeze":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.UPPER_PART]);
                SetCameraCharacter(true);
                break;

            case "DS_DeathByArcade":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.UPPER_PART]);
                SetCameraPosition(TargetId.BASEMENT_DEATH_ARCADE);
                break;

            case "RS_EnterPrayer":
            case "DS_DeathByFireStatues":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH]);
                SetCameraPosition(TargetId.PRAYER_ENTER_1);
                break;

            case "RS_EnterGym":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH]);
                SetCameraPosition(TargetId.GYM_ENTER_1);
                break;

            // Entering the corridor from either side uses the same follow setup on the LABYRINTH
            // boundary.
            case "RS_EnterCorridorFromLeft":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH]);
                SetCameraCharacter(true);
                break;

            case "RS_EnterCorridorFromRight":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH]);
                SetCameraCharacter(true);
                break;

            case "RS_CoinToss":
            case "DS_DeathByDestroyDeviceCorridor":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH]);
                SetCameraPosition(TargetId.CORRIDOR);
                break;

            case "RS_SlideToMirrors":
            case "RS_SlideToMirrorsLeft":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH_END]);
                SetCameraPosition(TargetId.SLIDE_TO_MIRRORS_1);
                break;

            case "DS_DeathByMirror":
            case "RS_EnterMirrorsDoor":
            case "DS_DeathByDestroyDeviceMirrors":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.LABYRINTH_END]);
                SetCameraCharacter(true);
                break;


            case "RS_BasementUpStairsMonster":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.BASEMENT]);
                // Fixed mode on the BASEMENT boundary: the camera snaps to the character and stays
                // there.
                SetCameraCharacter(true);
                break;

            case "RS_BasementDownStairs":
                SetCameraMode(CameraMode.FIXED);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.BASEMENT]);
                SetCameraPosition(TargetId.ENTER_BASEMENT);
                break;

            case "DS_DeathByTool":
            case "RS_BasementUpStairs":
            case "RS_OscarCryptex":
            case "RS_BelialCryptex":
            case "RS_MittensCryptex":
            case "DS_DeathByDestroyDeviceBasement":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.BASEMENT]);
                SetCameraCharacter(true);
                break;

            case "RS_BasementFurnaceOn":
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraBoundary(boundariesArray[(int)BoundaryId.BASEMENT]);
                SetCameraCharacter(true);

                DOVirtual.DelayedCall(6, delegate
                {
                    // Six seconds after setup the view leaves the character and moves to
                    // MONSTERS_DEN at speed 30. SetCameraTarget turns the follow camera off first.
                    SetCameraTarget(TargetId.MONSTERS_DEN, 30);
                });
                break;

            default:
                // Ids with no case get this fallback: follow for interludes and fixed otherwise.
                // Both are clamped to the ALL boundary and snapped to the character.
                if (isInterlude)
                {
                    SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                }
                else
                {
                    SetCameraMode(CameraMode.FIXED);
                }
                SetCameraBoundary(boundariesArray[(int)BoundaryId.ALL]);
                SetCameraCharacter(true);
                break;
        }

    }


    /// <summary>
    /// Handles camera events raised during an interlude, for instance by
    /// InterludeCharacterAnimationEvents.CameraEvent. Most cases clear the boundary before a guided
    /// move, and several set cameraGuided.isGuided. Ids with no case, and the two cases with empty
    /// bodies, leave the camera as it is. The second argument to SetCameraTarget is the guided move
    /// speed.
    /// </summary>
    void OnCameraEvent(InterludeCameraEvent e)
    {
        switch (e.eventID)
        {

            case InterludeCameraEvent.EventID.RS_EnterGreenhouse_AfterSeeingAnubis:
                SetCameraMode(CameraMode.FIXED);
                // Passing false re-aims the follow camera at the character without snapping. The
                // FIXED mode set just before switches it off, leaving the guided move below in
                // control.
                SetCameraCharacter(false);
                SetCameraBoundary(null);
                SetCameraTarget(TargetId.GREENHOUSE, 30);
                break;

            case InterludeCameraEvent.EventID.RS_INTERLUDE_2_EVENT_1:

                // Acts only while the stored id is RS_Interlude2, so the same event raised in any
                // other interlude is ignored.
                if (currentInterludeId == "RS_Interlude2")
                { 
                    SetCameraBoundary(null);
                    SetCameraTarget(TargetId.BATHROOM, 100);
                }
                break;

            case InterludeCameraEvent.EventID.RS_OFFICE_ENTERED:
                SetCameraBoundary(null);
                SetCameraTarget(TargetId.OFFICE, 100);
                break;
            case InterludeCameraEvent.EventID.RS_EnteringStairs:

                // Set to true in several cases here, and no code in this class sets it back to
                // false.
                cameraGuided.isGuided = true;
                SetCameraBoundary(null);
                SetCameraTarget(TargetId.STAIRS, 30);
                break;

            case InterludeCameraEvent.EventID.RS_DoFollowCharacter:
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraCharacter(true);
                break;


            case InterludeCameraEvent.EventID.RS_STAIRS_WALK_UP:
                cameraGuided.isGuided = true;
                SetCameraBoundary(null);
                SetCameraTarget(TargetId.STAIRS_UP, 10);
                break;


            case InterludeCameraEvent.EventID.RS_MOON_CONTEMPLATING:
                EventManager.Instance.QueueEvent(new MoonRequestedEvent());
                cameraGuided.isGuided = true;

                SetCameraBoundary(null);
                SetCameraTarget(TargetId.MOON, 25);
                break;


            case InterludeCameraEvent.EventID.RS_EnterGreenhouse_SmallThanks:
                cameraGuided.isGuided = true;
                // Clears the boundary and sets isGuided but requests no move, leaving the target
                // to a later event.
                SetCameraBoundary(null);
                break;

            case InterludeCameraEvent.EventID.RS_GreenhouseTargetPlant:

                break;


            case InterludeCameraEvent.EventID.RS_ROOFTOP_TO_WALL:
                cameraGuided.isGuided = true;
                SetCameraBoundary(null);
                SetCameraTarget(TargetId.WALL, 100);
                break;

            case InterludeCameraEvent.EventID.RS_EnterFluorescentLights:

                break;

            case InterludeCameraEvent.EventID.RS_START_TOBOGGAN:
                cameraGuided.isGuided = true;
                SetCameraBoundary(null);
                SetCameraTarget(TargetId.TOBOGGAN_END, 200);
                break;

            case InterludeCameraEvent.EventID.RS_WALL_TO_KITCHEN:
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                // Restores character follow clamped to PLUS_WALL, the same setup the
                // RS_MoveFromRooftopToWall group uses at its start.
                SetCameraBoundary(boundariesArray[(int)BoundaryId.PLUS_WALL]);
                SetCameraCharacter(true);
                break;

            case InterludeCameraEvent.EventID.RS_GOTO_LEFT_KITCHEN:
                cameraGuided.isGuided = true;
                SetCameraBoundary(null);
                SetCameraTarget(TargetId.KITCHEN_LEFT, 50);
                break;
            case InterludeCameraEvent.EventID.RS_GOTO_RIGHT_KITCHEN:
                // Unlike RS_GOTO_LEFT_KITCHEN, this keeps the current boundary and leaves isGuided
                // untouched.
                SetCameraTarget(TargetId.KITCHEN_RIGHT, 50);
                break;

            case InterludeCameraEvent.EventID.RS_FindDesktopAgain:
                SetCameraTarget(TargetId.KITCHEN_RIGHT, 300);
                break;

            case InterludeCameraEvent.EventID.RS_DUNES_DEATH_1:
                SetCameraTarget(TargetId.DUNES_DEATH_1, 50);
                break;

            case InterludeCameraEvent.EventID.RS_DUNES_DEATH_2:
                SetCameraTarget(TargetId.DUNES_DEATH_2, 25);
                break;

            case InterludeCameraEvent.EventID.RS_EXIT_DUNES_ENTER_GYM:
                SetCameraTarget(TargetId.GYM_ENTER_FROM_DUNES, 75);
                break;

            case InterludeCameraEvent.EventID.RS_EXIT_FOUNTAIN_ENTER_PRAYER:
                SetCameraTarget(TargetId.PRAYERS_ENTE_FROM_FOUNTAIN, 75);
                break;

            case InterludeCameraEvent.EventID.RS_ExitGymEnterDunes:
                SetCameraTarget(TargetId.DUNES_ENTER_1, 75);
                break;

            case InterludeCameraEvent.EventID.RS_ExitPrayerRoomEnterCorridor:
                SetCameraTarget(TargetId.ENTER_FOUNTAIN, 75);
                break;

            case InterludeCameraEvent.EventID.RS_ReachingMirrors:
                // Reuses the DUNES_DEATH_2 target at speed 20, slower than the 25 that
                // RS_DUNES_DEATH_2 uses.
                SetCameraTarget(TargetId.DUNES_DEATH_2, 20);
                break;

            case InterludeCameraEvent.EventID.RS_SLIDE_TO_MIRRORS_START:
                SetCameraTarget(TargetId.SLIDE_TO_MIRRORS_2, 85);
                break;

            case InterludeCameraEvent.EventID.RS_EnterLivingRoom:
                SetCameraTarget(TargetId.HALL_SPOT, 85);
                break;

            case InterludeCameraEvent.EventID.RS_EXIT_LIVINGROOM:
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                // Re-aims the follow camera at the character without calling SetInitialPosition.
                // With CHARACTER_FOLLOW mode the follow camera is turned on from wherever the view
                // currently is.
                SetCameraCharacter(false);
                break;

            case InterludeCameraEvent.EventID.RS_WalkPath:
                // The nine waypoints are read in order, BASEMENT_PATH_1 to BASEMENT_PATH_9, at the
                // moment the event arrives. The guided camera then follows them at speed 0.75.
                Vector3[] path = new Vector3[9];
                path[0] = targetsArray[(int)TargetId.BASEMENT_PATH_1].position;
                path[1] = targetsArray[(int)TargetId.BASEMENT_PATH_2].position;
                path[2] = targetsArray[(int)TargetId.BASEMENT_PATH_3].position;
                path[3] = targetsArray[(int)TargetId.BASEMENT_PATH_4].position;
                path[4] = targetsArray[(int)TargetId.BASEMENT_PATH_5].position;
                path[5] = targetsArray[(int)TargetId.BASEMENT_PATH_6].position;
                path[6] = targetsArray[(int)TargetId.BASEMENT_PATH_7].position;
                path[7] = targetsArray[(int)TargetId.BASEMENT_PATH_8].position;
                path[8] = targetsArray[(int)TargetId.BASEMENT_PATH_9].position;
                MoveCameraAlongPath(path, 0.75f);
                break;
        }
    }


    void SetCameraMode(CameraMode mode)
    {
        cameraMode = mode;
    }

    /// <summary>
    /// Points the follow camera at the CHARACTER target and turns the guided camera off. With
    /// moveInstantly it first calls SetInitialPosition. The current cameraMode then decides whether
    /// the follow camera runs (CHARACTER_FOLLOW) or stays off (FIXED), so callers must set the mode
    /// first.
    /// </summary>
    void SetCameraCharacter(bool moveInstantly = false)
    {
        cameraGuided.TurnOff();
        cameraMovement.target = targetsArray[(int)TargetId.CHARACTER];
        if (moveInstantly)
        {
            cameraMovement.SetInitialPosition();
        }

        if (cameraMode == CameraMode.FIXED)
        {
            cameraMovement.TurnOff();
        }
        else
        {
            cameraMovement.TurnOn();
        }
    }

    void MoveCameraAlongPath(Vector3[] path, float moveSpeed)
    {
        // Turns the follow camera off so that only the guided camera moves the view along the
        // path.
        cameraMovement.TurnOff();
        cameraGuided.MoveAlongPath(path, moveSpeed);
    }

    void SetCameraTarget(TargetId targetToUse, float moveSpeed)
    {
        cameraMovement.TurnOff();
        // The target Transform's position is copied once here. The guided camera heads for where
        // the target is now and does not track its later movement.
        cameraGuided.MoveTo(targetsArray[(int)targetToUse].position, moveSpeed);
    }

    void SetCameraPosition(TargetId targetToUse)
    {
        cameraMovement.TurnOff();
        // Same as SetCameraTarget, but calls PositionTo with no speed instead of a timed MoveTo.
        cameraGuided.PositionTo(targetsArray[(int)targetToUse].position);
    }

    void SetCameraBoundary(GameObject boundaryToUse)
    {
        // Null clears the boundary, as several OnCameraEvent cases do before a guided move.
        // Otherwise the BoxCollider2D on the given object is used, and an object without one also
        // leaves the boundary null.
        if (boundaryToUse == null)
        {
            cameraBoundary.cameraBoundary = null;
        }
        else
        {
            cameraBoundary.cameraBoundary = boundaryToUse.GetComponent<BoxCollider2D>();
        }
    }

    /// <summary>
    /// Scripted camera sequence. OFFICE_AND_BACK waits 2 seconds, moves to OFFICE at speed 150 and
    /// polls targetReached once per frame. It then holds 1 second, returns to the character target
    /// the same way, and hands back to character follow with an instant snap.
    /// </summary>
    IEnumerator CinematicCamera(CinematicId cinematicId)
    {
        switch (cinematicId)
        {
            case CinematicId.OFFICE_AND_BACK:
                yield return new WaitForSeconds(2);
                SetCameraTarget(TargetId.OFFICE, 150);

                // If the guided camera never reports targetReached, this loop keeps waiting and
                // the steps after it never run.
                while (cameraGuided.targetReached == false)
                    yield return null;
                yield return new WaitForSeconds(1.0f);

                // The character's position is read when this line runs, after the office stop, so
                // the return trip heads for where the character is at that moment.
                SetCameraTarget(TargetId.CHARACTER, 150);
                while (cameraGuided.targetReached == false)
                    yield return null;

                // Setting the mode here keeps the follow camera on when SetCameraCharacter reads
                // it.
                SetCameraMode(CameraMode.CHARACTER_FOLLOW);
                SetCameraCharacter(true);
                break;



                
            default:
                // Any other cinematic id waits one frame and ends.
                yield return null;
                break;
        }

        
    }
}
