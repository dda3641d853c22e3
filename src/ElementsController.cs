/*
 * Shows and hides the sprites and two moving objects of the house scenes, and keeps part of that
 * state across scenes in Yarn variable storage. Awake keeps one instance and subscribes it to four
 * EventManager events. Element events toggle renderers through PerformActionElement and
 * ActiveElementIfNeeded. Persistent element events first write a $interludeObjectPersistent_
 * variable and then toggle the same way. Animation events steer the firefly, and a scene-start
 * event moves one sprite to another sorting layer. ConfigureElementsForHouseConfiguration rebuilds
 * a layout from a baseline, per-house changes and then the saved variables, so it reflects only
 * variables written before it runs.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using FlawLess;

/// <summary>
/// ElementsController controls the sprite elements of the house scenes.
/// </summary>
public class ElementsController : MonoBehaviour
{
    /// <summary>
    /// Each SpriteRenderer below is shown or hidden through its enabled flag, so its GameObject
    /// stays active while the sprite is hidden.
    /// </summary>
    public SpriteRenderer deskMainRoom;
    /// <summary>
    /// Turned off by the house baseline and turned on only by the two throw-book sequences in
    /// ConfigureElementsForSequenceID.
    /// </summary>
    public SpriteRenderer monitorOnly;
    public SpriteRenderer mainRoomLeftDoor;
    public SpriteRenderer mainRoomRightDoor;
    public SpriteRenderer brokenPlates;
    public SpriteRenderer key;
    public SpriteRenderer towel;
    public SpriteRenderer bookshelfKey;
    public SpriteRenderer smallSheet;
    public SpriteRenderer bigSheet;
    public SpriteRenderer smallSheetFloor;
    public SpriteRenderer bigSheetFloor;
    public SpriteRenderer smallClock;
    public SpriteRenderer bigClock;
    /// <summary>
    /// Reached from events through InterludeElementEventID.SMALL_CLOCK_FALLEN, which
    /// PerformActionElement maps to ElementsID.BIG_CLOCK_FALLEN.
    /// </summary>
    public SpriteRenderer bigClockFallen;
    public SpriteRenderer officeCushion;
    public SpriteRenderer officeSofaNoCushion;
    public SpriteRenderer officeSofaWithCushion;
    public SpriteRenderer fireplaceFront;
    public SpriteRenderer fireplaceFrontLying;
    public SpriteRenderer atticTrunk;
    public SpriteRenderer atticTrunkOpened;
    public SpriteRenderer atticTelescope;
    public SpriteRenderer atticAnubis;
    public SpriteRenderer atticSheet;
    public SpriteRenderer greenhouseTable;
    public SpriteRenderer greenhouseTableFinal;
    public SpriteRenderer atticHatch;
    public SpriteRenderer greenhouseWindow;
    public SpriteRenderer sacredBookTable;
    public SpriteRenderer sacredBookSofa;
    public SpriteRenderer peacock;
    public SpriteRenderer moon;
    public SpriteRenderer stairsFromOfficeToAttic;
    public SpriteRenderer fridge;
    public SpriteRenderer toboggan;
    public SpriteRenderer kitchenDebris;
    public SpriteRenderer kitchenPantry;
    public SpriteRenderer polarBear;
    /// <summary>
    /// Not part of the house baseline reset or the persistent replay, so only element events change
    /// it.
    /// </summary>
    public SpriteRenderer rightCompuertaInterior;
    public SpriteRenderer tubogganMirrors;
    public SpriteRenderer janusOpenLeftDoor;
    public SpriteRenderer janusOpenRightDoor;
    public SpriteRenderer tunnelUpperParts;
    public SpriteRenderer sky;
    public SpriteRenderer bookshelfKnob;
    public SpriteRenderer atticLanternSheet;
    public SpriteRenderer basementVentilation;
    public SpriteRenderer basementBox;
    public SpriteRenderer tunnelUpperParts2;
    public SpriteRenderer polarBearEnd;
    public SpriteRenderer leftCompuertaInterior;
    /// <summary>
    /// Unlike the renderers, firefly and cat are whole GameObjects toggled with SetActive, which
    /// also stops their components and children. The firefly must carry a SteeringBehavior and a
    /// child FireflyFader, because the handlers fetch both without a null check.
    /// </summary>
    public GameObject firefly;
    public GameObject cat;

    /// <summary>
    /// Static handle to the controller that Awake kept. It is assigned only in Awake, and OnDestroy
    /// does not clear it.
    /// </summary>
    public static ElementsController instance;

    private static Dictionary<string, int> xy;


    private void Awake()
    {
        // Takes the duplicate path only when another controller already claimed instance and more
        // than one controller exists in the loaded scenes. Every other case falls to the else
        // branch and takes over instance.
        if (FindObjectsOfType(typeof(ElementsController)).Length > 1 && instance != null)
        {
            // The kept instance must not destroy itself, even when it is one of several found.
            if (instance != this)
            {
                // Destroys the whole GameObject, not just this component. A duplicate never
                // reaches the AddListener calls, so each event is handled once, by the kept
                // controller.
                Destroy(gameObject);
            }
        }
        else
        {
            // The listeners are registered here, on the instance path only. If this branch ran
            // twice for different objects, both would be subscribed.
            instance = this;
  
            // Persistent events go to a separate handler because they also write to variable
            // storage before toggling.
            EventManager.Instance.AddListener<InterludeElementsEvent>(OnElementsEvent);
            EventManager.Instance.AddListener<InterludePersistentElementsEvent>(OnElementsPersistentEvent);
            EventManager.Instance.AddListener<InterludeAnimationEvent>(OnAnimationEvent);
            EventManager.Instance.AddListener<ScriptedRoomSceneStartsEvent>(OnScriptedRoomSceneStartsEvent);
        }
    }

    void OnDestroy()
    {
        // Skips removal when the EventManager singleton is already gone. Removal also runs for
        // duplicates that never registered.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InterludeElementsEvent>(OnElementsEvent);
            EventManager.Instance.RemoveListener<InterludePersistentElementsEvent>(OnElementsPersistentEvent);
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnAnimationEvent);
            EventManager.Instance.RemoveListener<ScriptedRoomSceneStartsEvent>(OnScriptedRoomSceneStartsEvent);
        }
    }

    private void OnAnimationEvent(InterludeAnimationEvent e) 
    {
        // Each case asks the firefly's SteeringBehavior to move to one spot. Ids with no case are
        // ignored, and the firefly's active state is left unchanged.
        switch (e.eventID) 
        {
            case InterludeAnimationEvent.EventID.CHANGE_FIREFLY_SPOT_TO_OFFICE:
                this.firefly.GetComponent<SteeringBehavior>().MoveToOffice();
                break;
            case InterludeAnimationEvent.EventID.CHANGE_FIREFLY_SPOT_TO_BATHROOM:
                this.firefly.GetComponent<SteeringBehavior>().MoveToBathroom();
                break;
            case InterludeAnimationEvent.EventID.CHANGE_FIREFLY_SPOT_TO_GARBAGE:
                this.firefly.GetComponent<SteeringBehavior>().MoveToGarbage();
                break;
            case InterludeAnimationEvent.EventID.MOVE_FIREFLY_TO_ATTIC:
                this.firefly.GetComponent<SteeringBehavior>().MoveToAttic();
                break;
            case InterludeAnimationEvent.EventID.MOVE_FIREFLY_TO_ATTIC_FROM_OFFICE:
                this.firefly.GetComponent<SteeringBehavior>().MoveToAtticFromOffice();
                break;
            case InterludeAnimationEvent.EventID.MOVE_FIREFLY_TO_WALL_FROM_ATTIC:
                this.firefly.GetComponent<SteeringBehavior>().MoveToWallFromAttic();
                break;
        }

    }

    private void OnScriptedRoomSceneStartsEvent(ScriptedRoomSceneStartsEvent e)
    {
        // Only the initial locust battle scene is handled. It puts the cushioned sofa on the
        // "Foreground" sorting layer, and nothing here ever moves it back.
        switch (e.scriptedRoomSceneID)
        {
            case "RS_LocustBattleInitial":
                this.officeSofaWithCushion.sortingLayerName = "Foreground";
                break;
        }
    }

    private void OnElementsEvent(InterludeElementsEvent e) 
    {
        // Changes only what is shown now. Unlike the persistent variant, nothing is stored, so a
        // later ConfigureElementsForHouseConfiguration can undo it.
        PerformActionElement(e.eventID, e.shouldEnableDisable);
    }

    private void OnElementsPersistentEvent(InterludePersistentElementsEvent e) 
    {
        // Storage is skipped when no FlowController exists, but the sprite is still toggled below.
        if (FlowController.instance != null)
        {
            // Concatenating the enum yields its member name, for example
            // "$interludeObjectPersistent_MOON". The house replay reads keys built from ElementsID
            // names, so a stored value is restored only when the event id and the element id share
            // the same name, as MOON does.
            FlowController.instance.variableStorage.SetValue("$interludeObjectPersistent_" + e.eventID, new Yarn.Value(e.shouldEnableDisable));
        }
        // Runs after the write, so the stored value and the shown state agree. An id with no case
        // below, such as BOOKSHELF_FIXED, is only stored and changes nothing on screen.
        PerformActionElement(e.eventID, e.shouldEnableDisable);
    }

    /// <summary>
    /// Translates event ids into ElementsID values and forwards the flag unchanged, so true shows
    /// and false hides. Ids with no case do nothing.
    /// </summary>
    private void PerformActionElement(InterludeElementEventID eventID, bool shouldEnableDisable) {
        switch (eventID) 
        {
            case InterludeElementEventID.DESK:
                ActiveElementIfNeeded(ElementsID.DESK, shouldEnableDisable);
                break;
            case InterludeElementEventID.MAIN_ROOM_DOORS:
                // Toggles both doors. The last two calls hit the same right-door renderer, because
                // ActiveElementIfNeeded maps MAIN_ROOM_RIGHT_DOOR_WITH_BOOK there too.
                ActiveElementIfNeeded(ElementsID.MAIN_ROOM_LEFT_DOOR, shouldEnableDisable);
                ActiveElementIfNeeded(ElementsID.MAIN_ROOM_RIGHT_DOOR, shouldEnableDisable);
                ActiveElementIfNeeded(ElementsID.MAIN_ROOM_RIGHT_DOOR_WITH_BOOK, shouldEnableDisable);
                break;
            case InterludeElementEventID.TOWEL:
                ActiveElementIfNeeded(ElementsID.TOWEL, shouldEnableDisable);
                break;
            case InterludeElementEventID.KEY:
                ActiveElementIfNeeded(ElementsID.KEY, shouldEnableDisable);
                break;
            case InterludeElementEventID.BROKEN_PLATES:
                ActiveElementIfNeeded(ElementsID.BROKEN_PLATES, shouldEnableDisable);
                break;
            case InterludeElementEventID.BOOKSHELF_KEY:
                ActiveElementIfNeeded(ElementsID.BOOKSHELF_KEY, shouldEnableDisable);
                break;
            case InterludeElementEventID.SMALL_DECK_SHEETS:
                ActiveElementIfNeeded(ElementsID.SMALL_SHEETS, shouldEnableDisable);
                break;
            case InterludeElementEventID.SMALL_FLOOR_SHEETS:
                ActiveElementIfNeeded(ElementsID.SMALL_SHEETS_FLOOR, shouldEnableDisable);
                break;
            case InterludeElementEventID.SMALL_CLOCK:
                ActiveElementIfNeeded(ElementsID.SMALL_CLOCK, shouldEnableDisable);
                break;
            case InterludeElementEventID.BIG_DECK_SHEETS:
                ActiveElementIfNeeded(ElementsID.BIG_SHEETS, shouldEnableDisable);
                break;
            case InterludeElementEventID.BIG_FLOOR_SHEETS:
                ActiveElementIfNeeded(ElementsID.BIG_SHEETS_FLOOR, shouldEnableDisable);
                break;
            case InterludeElementEventID.BIG_CLOCK:
                ActiveElementIfNeeded(ElementsID.BIG_CLOCK, shouldEnableDisable);
                break;
            case InterludeElementEventID.OFFICE_CUSHION:
                ActiveElementIfNeeded(ElementsID.OFFICE_CUSHION, shouldEnableDisable);
                break;
            case InterludeElementEventID.OFFICE_SOFA_NO_CUSHION:
                ActiveElementIfNeeded(ElementsID.OFFICE_SOFA_NO_CUSHION, shouldEnableDisable);
                break;
            case InterludeElementEventID.OFFICE_SOFA_WITH_CUSHION:
                ActiveElementIfNeeded(ElementsID.OFFICE_SOFA_WITH_CUSHION, shouldEnableDisable);
                break;
            case InterludeElementEventID.OFFICE_FIREPLACE_FRONT:
                ActiveElementIfNeeded(ElementsID.OFFICE_FIREPLACE_FRONT, shouldEnableDisable);
                break;
            case InterludeElementEventID.OFFICE_FIREPLACE_FRONT_LYING:
                ActiveElementIfNeeded(ElementsID.OFFICE_FIREPLACE_FRONT_LYING, shouldEnableDisable);
                break;
            case InterludeElementEventID.ATTIC_TRUNK:
                ActiveElementIfNeeded(ElementsID.ATTIC_TRUNK, shouldEnableDisable);
                break;
            case InterludeElementEventID.ATTIC_TELESCOPE:
                ActiveElementIfNeeded(ElementsID.ATTIC_TELESCOPE, shouldEnableDisable);
                break;
            case InterludeElementEventID.GREEN_HOUSE_TABLE_INITIAL:
                ActiveElementIfNeeded(ElementsID.GREENHOUSE_TABLE_INITIAL, shouldEnableDisable);
                break;
            case InterludeElementEventID.GREEN_HOUSE_TABLE_FINAL:
                ActiveElementIfNeeded(ElementsID.GREENHOUSE_TABLE_FINAL, shouldEnableDisable);
                break;
            case InterludeElementEventID.ATTIC_HATCH:
                ActiveElementIfNeeded(ElementsID.ATTIC_HATCH, shouldEnableDisable);
                break;
            case InterludeElementEventID.GREEN_HOUSE_WINDOW:
                ActiveElementIfNeeded(ElementsID.GREENHOUSE_WINDOW, shouldEnableDisable);
                break;
            case InterludeElementEventID.SACRED_BOOK_TABLE:
                ActiveElementIfNeeded(ElementsID.SACRED_BOOK_TABLE, shouldEnableDisable);
                break;
            case InterludeElementEventID.ATTIC_ANUBIS:
                ActiveElementIfNeeded(ElementsID.ATTIC_ANUBIS, shouldEnableDisable);
                break;
            case InterludeElementEventID.ATTIC_SHEET:
                ActiveElementIfNeeded(ElementsID.ATTIC_SHEET, shouldEnableDisable);
                break;
            case InterludeElementEventID.MOON:
                ActiveElementIfNeeded(ElementsID.MOON, shouldEnableDisable);
                break;
            case InterludeElementEventID.SACRED_BOOK_SOFA:
                ActiveElementIfNeeded(ElementsID.SACRED_BOOK_SOFA, shouldEnableDisable);
                break;
            case InterludeElementEventID.STAIRS_FROM_OFFICE_TO_ATTIC:
                ActiveElementIfNeeded(ElementsID.STAIRS_FROM_OFFICE_TO_ATTIC, shouldEnableDisable);
                break;                                        
            case InterludeElementEventID.FRIDGE:
                ActiveElementIfNeeded(ElementsID.FRIDGE, shouldEnableDisable);
                break;               
            case InterludeElementEventID.TOBOGGAN:
                ActiveElementIfNeeded(ElementsID.TOBOGGAN, shouldEnableDisable);
                break;                                
            case InterludeElementEventID.PEACOCK:
                ActiveElementIfNeeded(ElementsID.PEACOCK, shouldEnableDisable);
                break;
            case InterludeElementEventID.ATTIC_TRUNK_OPENED:
                ActiveElementIfNeeded(ElementsID.ATTIC_TRUNK_OPENED, shouldEnableDisable);
                break;
            case InterludeElementEventID.SMALL_CLOCK_FALLEN:
                // The small-clock-fallen event drives the big-clock-fallen renderer.
                ActiveElementIfNeeded(ElementsID.BIG_CLOCK_FALLEN, shouldEnableDisable);
                break;                
            case InterludeElementEventID.KITCHEN_DOOR_DEBRIS:
                ActiveElementIfNeeded(ElementsID.KITCHEN_DOOR_DEBRIS, shouldEnableDisable);
                break;
            case InterludeElementEventID.KITCHEN_PANTRY:
                ActiveElementIfNeeded(ElementsID.KITCHEN_PANTRY, shouldEnableDisable);
                break;
            case InterludeElementEventID.POLAR_BEAR:
                ActiveElementIfNeeded(ElementsID.POLAR_BEAR, shouldEnableDisable);
                break;            
            case InterludeElementEventID.RIGHT_COMPUERTA_INTERIOR:
                ActiveElementIfNeeded(ElementsID.RIGHT_COMPUERTA_INTERIOR, shouldEnableDisable);
                break;
            case InterludeElementEventID.LEFT_COMPUERTA_INTERIOR:
                ActiveElementIfNeeded(ElementsID.LEFT_COMPUERTA_INTERIOR, shouldEnableDisable);
                break;
            case InterludeElementEventID.TUBOGGAN_MIRRORS:
                ActiveElementIfNeeded(ElementsID.TUBOGGAN_MIRRORS, shouldEnableDisable);
                break;
            case InterludeElementEventID.JANUS_OPEN_LEFT_DOOR:
                ActiveElementIfNeeded(ElementsID.JANUS_OPEN_LEFT_DOOR, shouldEnableDisable);
                break;
            case InterludeElementEventID.JANUS_OPEN_RIGHT_DOOR:
                ActiveElementIfNeeded(ElementsID.JANUS_OPEN_RIGHT_DOOR, shouldEnableDisable);
                break;         
            case InterludeElementEventID.TUNNEL_UPPER_PARTS:
                ActiveElementIfNeeded(ElementsID.TUNNEL_UPPER_PARTS, shouldEnableDisable);
                break;          
            case InterludeElementEventID.BOOKSHELF_KNOB:
                ActiveElementIfNeeded(ElementsID.BOOKSHELF_KNOB, shouldEnableDisable);
                break;    
            case InterludeElementEventID.ATTIC_LANTERN_SHEET:
                ActiveElementIfNeeded(ElementsID.ATTIC_LANTERN_SHEET, shouldEnableDisable);
                break;                   
            case InterludeElementEventID.BASEMENT_VENTILATION:
                ActiveElementIfNeeded(ElementsID.BASEMENT_VENTILATION, shouldEnableDisable);
                break; 
            case InterludeElementEventID.BASEMENT_BOX:
                ActiveElementIfNeeded(ElementsID.BASEMENT_BOX, shouldEnableDisable);
                break;                 
            case InterludeElementEventID.TUNNEL_UPPER_PARTS_2:
                ActiveElementIfNeeded(ElementsID.TUNNEL_UPPER_PARTS_2, shouldEnableDisable);
                break;
            case InterludeElementEventID.POLAR_BEAR_END:
                ActiveElementIfNeeded(ElementsID.POLAR_BEAR_END, shouldEnableDisable);
                break;                
        }
    }

    /// <summary>
    /// Call order matters: a fixed baseline first, then per-house changes, then saved variables, so
    /// later steps override earlier ones. Renderers left out of the baseline, such as towel, fridge
    /// and toboggan, keep whatever state they already had unless a later step changes them.
    /// </summary>
    public void ConfigureElementsForHouseConfiguration(HouseId configuration)
    {
		// Both objects start off here and are turned back on only by the variables below or by the
		// fallback when no FlowController exists.
		firefly.SetActive(false);
		cat.SetActive(false);
        sky.enabled = false;
        mainRoomLeftDoor.enabled = false;
        mainRoomRightDoor.enabled = false;
        brokenPlates.enabled = false;
        key.enabled = false;
        bookshelfKey.enabled = false;
        // Desk, greenhouse table, peacock, telescope, both desk sheets, fireplace front and
        // kitchen debris start visible. Everything else in this block starts hidden.
        deskMainRoom.enabled = true;
        monitorOnly.enabled = false;
        bookshelfKnob.enabled = false;
        greenhouseTable.enabled = true;
        greenhouseTableFinal.enabled = false;
        smallSheetFloor.enabled = false;
        bigSheetFloor.enabled = false;
        smallClock.enabled = false;
        bigClock.enabled = false;
        bigClockFallen.enabled = false;
        officeCushion.enabled = false;
        officeSofaNoCushion.enabled = false;
        fireplaceFrontLying.enabled = false;
        greenhouseTableFinal.enabled = false;
        greenhouseWindow.enabled = false;
        sacredBookTable.enabled = false;
        sacredBookSofa.enabled = false;
        peacock.enabled = true;
        moon.enabled = false;
        atticAnubis.enabled = false;
        atticTelescope.enabled = true;
        smallSheet.enabled = true;
        bigSheet.enabled = true;
        fireplaceFront.enabled = true;
        atticHatch.enabled = false;
        atticTrunkOpened.enabled = false;
        kitchenPantry.enabled = false;
        kitchenDebris.enabled = true;
        rightCompuertaInterior.enabled = false;
        leftCompuertaInterior.enabled = false;
        janusOpenLeftDoor.enabled = false;
        janusOpenRightDoor.enabled = false;
        atticLanternSheet.enabled = false;
        polarBearEnd.enabled = false;

        // Most cases only decide whether the desk shows. Houses with no case, or an empty one,
        // keep the baseline.
        switch (configuration)
        {
            case HouseId.HOUSE_INTERLUDE_4_5:
            case HouseId.HOUSE_BATHROOM_TO_DESK:
                // Interlude 4-5 and the bathroom-to-desk layout add the left main-room door on top
                // of the baseline.
                this.mainRoomLeftDoor.enabled = true;
                break;
            case HouseId.HOUSE_PEELING_WALLPAPER:
            case HouseId.HOUSE_INTERLUDE_1:
                break;
            case HouseId.HOUSE_BATHROOM:
            case HouseId.HOUSE_INTERLUDE_2:
                this.deskMainRoom.enabled = false;
                break;
            case HouseId.HOUSE_MENU:
                this.deskMainRoom.enabled = true;
                // The cat is already off from the baseline. The menu also skips the saved-state
                // replay below, so it always shows this layout.
                this.cat.SetActive(false);
                break;
            case HouseId.HOUSE_CHAPTER_1:
            case HouseId.HOUSE_CHAPTER_3:
            case HouseId.HOUSE_DEATH_ON_MONITOR:
            case HouseId.HOUSE_1:
                this.deskMainRoom.enabled = false;
                break;
            case HouseId.HOUSE_MAIN_ROOM_ONLY:
                break;
            case HouseId.HOUSE_DS_RED:
                this.deskMainRoom.enabled = false;
                break;
			case HouseId.HOUSE_BRIGHTNESS:
            case HouseId.HOUSE_FULL_LIGHTS:
            case HouseId.HOUSE_FLUORESCENT_BLINK:
                this.deskMainRoom.enabled = false;
                break;
            case HouseId.HOUSE_DEATH_CAT_ATTACK:
                this.deskMainRoom.enabled = false;
                // The death cat attack shows broken plates regardless of the $brokenPlates
                // variable.
                this.brokenPlates.enabled = true;
                break;
            case HouseId.HOUSE_FIRST_FLOOR:
			case HouseId.HOUSE_FULL_LIGHTS_WITH_DESK:
            case HouseId.HOUSE_FIRST_FLOOR_WALKING_BOOK:
                this.deskMainRoom.enabled = true;
                break;
            case HouseId.HOUSE_PICK_KEY:
                // The picked key is shown, and the desk is hidden, only in this layout.
                this.key.enabled = true;
                this.deskMainRoom.enabled = false;
                break;
                
        }
        
        // The replay can only add to the house layout for the first group of variables. For
        // example, HOUSE_BATHROOM hides the desk, and a true $brokenPlates then also shows the
        // plates.
        if (configuration != HouseId.HOUSE_MENU)
        {
            if (FlowController.instance != null)
            {
                if (FlowController.instance.variableStorage.GetValue("$brokenPlates").AsBool)
                {
                    brokenPlates.enabled = true;
                }

                if (FlowController.instance.variableStorage.GetValue("$fireFly").AsBool)
                {
                    // SetActive has to come first, because GetComponentInChildren skips components
                    // on inactive GameObjects by default and would not find the fader.
                    firefly.SetActive(true);
                    firefly.GetComponentInChildren<FireflyFader>().DoFadeFirefly();
                }

                if (FlowController.instance.variableStorage.GetValue("$cat").AsBool)
                {
                    cat.SetActive(true);
                }

                // These flags can only turn a door on. A false value never hides a door that the
                // house switch enabled.
                if (FlowController.instance.variableStorage.GetValue("$mainRoomLeftDoor").AsBool)
                {
                    this.mainRoomLeftDoor.enabled = true;
                }
                if (FlowController.instance.variableStorage.GetValue("$mainRoomRightDoor").AsBool)
                {
                    this.mainRoomRightDoor.enabled = true;
                }

                // Works the other way from the flags above: a true $wallCrumbled hides the
                // peacock, which the baseline shows.
                if (FlowController.instance.variableStorage.GetValue("$wallCrumbled").AsBool)
                {
                    this.peacock.enabled = false;
                }

                // Each call enables its sprite only when the saved value is true. A false or
                // missing value leaves the layout as it is.
                CheckToActivatePersistent(ElementsID.ATTIC_LANTERN_SHEET, this.atticLanternSheet);
                CheckToActivatePersistent(ElementsID.BOOKSHELF_KNOB, this.bookshelfKnob);
                CheckToActivatePersistent(ElementsID.SKY, this.sky);
                CheckToActivatePersistent(ElementsID.GREENHOUSE_TABLE_FINAL, this.greenhouseTableFinal);
                CheckToActivatePersistent(ElementsID.SMALL_SHEETS_FLOOR, this.smallSheetFloor);
                CheckToActivatePersistent(ElementsID.ATTIC_HATCH, this.atticHatch);
                CheckToActivatePersistent(ElementsID.MOON, this.moon);
                CheckToActivatePersistent(ElementsID.ATTIC_ANUBIS, this.atticAnubis);
                CheckToActivatePersistent(ElementsID.SMALL_CLOCK, this.smallClock);
                CheckToActivatePersistent(ElementsID.GREENHOUSE_WINDOW, this.greenhouseWindow);
                CheckToActivatePersistent(ElementsID.ATTIC_TRUNK_OPENED, this.atticTrunkOpened);
                CheckToActivatePersistent(ElementsID.BIG_SHEETS_FLOOR, this.bigSheetFloor);
                CheckToActivatePersistent(ElementsID.SACRED_BOOK_TABLE, this.sacredBookTable);
                CheckToActivatePersistent(ElementsID.BIG_CLOCK, this.bigClock);
                CheckToActivatePersistent(ElementsID.BIG_CLOCK_FALLEN, this.bigClockFallen);
                CheckToActivatePersistent(ElementsID.OFFICE_CUSHION, this.officeCushion);
                CheckToActivatePersistent(ElementsID.OFFICE_SOFA_NO_CUSHION, this.officeSofaNoCushion);
                CheckToActivatePersistent(ElementsID.OFFICE_FIREPLACE_FRONT_LYING, this.fireplaceFrontLying);
                CheckToActivatePersistent(ElementsID.KITCHEN_PANTRY, this.kitchenPantry);
                // The kitchen debris is checked both ways: true enables it here, and an explicit
                // false disables it at the end of the next group.
                CheckToActivatePersistent(ElementsID.KITCHEN_DOOR_DEBRIS, this.kitchenDebris);

                // Each call hides its sprite only when a value was stored and it is false. Sprites
                // here are shown by the baseline or kept from before, and a stored false overrides
                // that.
                CheckToDeactivatePersistent(ElementsID.ATTIC_SHEET, this.atticSheet);
                CheckToDeactivatePersistent(ElementsID.ATTIC_TRUNK, this.atticTrunk);
                CheckToDeactivatePersistent(ElementsID.SMALL_SHEETS, this.smallSheet);
                CheckToDeactivatePersistent(ElementsID.BIG_SHEETS, this.bigSheet);
                CheckToDeactivatePersistent(ElementsID.GREENHOUSE_TABLE_INITIAL, this.greenhouseTable);
                CheckToDeactivatePersistent(ElementsID.OFFICE_SOFA_WITH_CUSHION, this.officeSofaWithCushion);
                CheckToDeactivatePersistent(ElementsID.OFFICE_FIREPLACE_FRONT, this.fireplaceFront);
                CheckToDeactivatePersistent(ElementsID.POLAR_BEAR, this.polarBear);
                CheckToDeactivatePersistent(ElementsID.KITCHEN_DOOR_DEBRIS, this.kitchenDebris);
            }
            else
            {
                // Without a FlowController there is no saved state, so this fixed set is shown:
                // right door, fading firefly and cat.
                mainRoomRightDoor.enabled = true;
                firefly.SetActive(true);
				firefly.GetComponentInChildren<FireflyFader>().DoFadeFirefly();
                cat.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Reads the flag written by OnElementsPersistentEvent. The key must be built exactly as there,
    /// with the enum name appended. Assumes FlowController.instance is not null; the only caller
    /// checks it first.
    /// </summary>
    private void CheckToActivatePersistent(ElementsID elementsID, SpriteRenderer sprite)
    {
        if (FlowController.instance.variableStorage.GetValue("$interludeObjectPersistent_" + elementsID).AsBool)
        {
            sprite.enabled = true;
        }
    }
    private void CheckToDeactivatePersistent(ElementsID elementID, SpriteRenderer sprite)
    {
        // The Null check makes a variable that was never written leave the sprite alone, so only
        // an explicit false hides it. The value is fetched twice, once for its type and once for
        // its bool.
        if (FlowController.instance.variableStorage.GetValue("$interludeObjectPersistent_" + elementID).type != Yarn.Value.Type.Null && 
            FlowController.instance.variableStorage.GetValue("$interludeObjectPersistent_" + elementID).AsBool == false)
        {
            sprite.enabled = false;
        }
    }

    /// <summary>
    /// Despite the name, it always assigns isActive to the chosen renderer, whatever its current
    /// state. It writes no variable, so its effect lasts only until the next house configuration.
    /// Ids without a case are ignored.
    /// </summary>
    public void ActiveElementIfNeeded(ElementsID elementID, bool isActive) {
        switch (elementID) {
            case ElementsID.DESK:
                deskMainRoom.enabled = isActive;
                break;
            case ElementsID.MAIN_ROOM_LEFT_DOOR:
                this.mainRoomLeftDoor.enabled = isActive;
                break;
            case ElementsID.MAIN_ROOM_RIGHT_DOOR:
            // Both ids share one renderer, so the door with the book is the same sprite as the
            // plain right door.
            case ElementsID.MAIN_ROOM_RIGHT_DOOR_WITH_BOOK:
                this.mainRoomRightDoor.enabled = isActive;
                break;
            case ElementsID.TOWEL:
                this.towel.enabled = isActive;
                break;
            case ElementsID.KEY:
                this.key.enabled = isActive;
                break;
            case ElementsID.BROKEN_PLATES:
                this.brokenPlates.enabled = isActive;
                break;
            case ElementsID.BOOKSHELF_KEY:
                this.bookshelfKey.enabled = isActive;
                break;
            case ElementsID.SMALL_SHEETS:
                this.smallSheet.enabled = isActive;
                break;
            case ElementsID.SMALL_SHEETS_FLOOR:
                this.smallSheetFloor.enabled = isActive;
                break;
            case ElementsID.SMALL_CLOCK:
                this.smallClock.enabled = isActive;
                break;
            case ElementsID.BIG_SHEETS:
                this.bigSheet.enabled = isActive;
                break;
            case ElementsID.BIG_SHEETS_FLOOR:
                this.bigSheetFloor.enabled = isActive;
                break;
            case ElementsID.BIG_CLOCK:
                this.bigClock.enabled = isActive;
                break;
            case ElementsID.OFFICE_CUSHION:
                this.officeCushion.enabled = isActive;
                break;
            case ElementsID.OFFICE_SOFA_NO_CUSHION:
                this.officeSofaNoCushion.enabled = isActive;
                break;
            case ElementsID.OFFICE_SOFA_WITH_CUSHION:
                this.officeSofaWithCushion.enabled = isActive;
                break;
            case ElementsID.OFFICE_FIREPLACE_FRONT:
                this.fireplaceFront.enabled = isActive;
                break;
            case ElementsID.OFFICE_FIREPLACE_FRONT_LYING:
                this.fireplaceFrontLying.enabled = isActive;
                break;
            case ElementsID.ATTIC_TRUNK:
                this.atticTrunk.enabled = isActive;
                break;
            case ElementsID.ATTIC_TELESCOPE:
                this.atticTelescope.enabled = isActive;
                break;
            case ElementsID.GREENHOUSE_TABLE_INITIAL:
                this.greenhouseTable.enabled = isActive;
                break;
            case ElementsID.GREENHOUSE_TABLE_FINAL:
                this.greenhouseTableFinal.enabled = isActive;
                break;
            case ElementsID.ATTIC_HATCH:
                atticHatch.enabled = isActive;
                break;
            case ElementsID.GREENHOUSE_WINDOW:
                this.greenhouseWindow.enabled = isActive;
                break;
            case ElementsID.SACRED_BOOK_TABLE:
                this.sacredBookTable.enabled = isActive;
                break;
            case ElementsID.ATTIC_SHEET:
                this.atticSheet.enabled = isActive;
                break;
            case ElementsID.ATTIC_ANUBIS:
                this.atticAnubis.enabled = isActive;
                break;
            case ElementsID.MOON:
                this.moon.enabled = isActive;
                break;
            case ElementsID.SACRED_BOOK_SOFA:
                this.sacredBookSofa.enabled = isActive;
                break;
            case ElementsID.STAIRS_FROM_OFFICE_TO_ATTIC:
                this.stairsFromOfficeToAttic.enabled = isActive;
                break;             
            case ElementsID.FRIDGE:
                this.fridge.enabled = isActive;
                break;
            case ElementsID.TOBOGGAN:
                this.toboggan.enabled = isActive;
                break;
            case ElementsID.PEACOCK:
                this.peacock.enabled = isActive;
                break;
            case ElementsID.ATTIC_TRUNK_OPENED:
                this.atticTrunkOpened.enabled = isActive;
                break;
            case ElementsID.BIG_CLOCK_FALLEN:
                this.bigClockFallen.enabled = isActive;
                break;
            case ElementsID.KITCHEN_PANTRY:
                this.kitchenPantry.enabled = isActive;
                break;
            case ElementsID.KITCHEN_DOOR_DEBRIS: 
                this.kitchenDebris.enabled = isActive;
                break;
            case ElementsID.POLAR_BEAR: 
                this.polarBear.enabled = isActive;
                break;            
            case ElementsID.RIGHT_COMPUERTA_INTERIOR: 
                this.rightCompuertaInterior.enabled = isActive;
                break;
            case ElementsID.LEFT_COMPUERTA_INTERIOR: 
                this.leftCompuertaInterior.enabled = isActive;
                break;
            case ElementsID.TUBOGGAN_MIRRORS: 
                this.tubogganMirrors.enabled = isActive;
                break;                
            case ElementsID.JANUS_OPEN_LEFT_DOOR: 
                this.janusOpenLeftDoor.enabled = isActive;
                break;                
            case ElementsID.JANUS_OPEN_RIGHT_DOOR: 
                this.janusOpenRightDoor.enabled = isActive;
                break;
            // SKY is reachable only by calling this method directly or through the persistent
            // replay. PerformActionElement has no case for it.
            case ElementsID.SKY: 
                this.sky.enabled = isActive;
                break;                
            case ElementsID.TUNNEL_UPPER_PARTS: 
                this.tunnelUpperParts.enabled = isActive;
                break;     
            case ElementsID.BOOKSHELF_KNOB: 
                this.bookshelfKnob.enabled = isActive;
                break;
            case ElementsID.ATTIC_LANTERN_SHEET: 
                this.atticLanternSheet.enabled = isActive;
                break;                 
            case ElementsID.BASEMENT_VENTILATION: 
                this.basementVentilation.enabled = isActive;
                break;
            case ElementsID.BASEMENT_BOX: 
                this.basementBox.enabled = isActive;
                break;
            case ElementsID.TUNNEL_UPPER_PARTS_2: 
                this.tunnelUpperParts2.enabled = isActive;
                break;                
            case ElementsID.POLAR_BEAR_END: 
                this.polarBearEnd.enabled = isActive;
                break;        
        }
    }
    
    /// <summary>
    /// Hides the desk without writing any variable, so the next house configuration may show it
    /// again.
    /// </summary>
    public void HideMainDesk()
    {
        this.deskMainRoom.enabled = false;
    }

    /// <summary>
    /// Enables only the desk and the right door, despite the method's name.
    /// </summary>
    private void ShowAllElements()
    {
        deskMainRoom.enabled = true;
        mainRoomRightDoor.enabled = true;
    }

    public void ConfigureElementsForSequenceID(string actionSequenceId)
    {
        // Handles one-off changes for named sequences. Unknown ids do nothing. Direct enabled
        // changes here are not stored, while persistent events are stored through
        // OnElementsPersistentEvent.
        switch(actionSequenceId)
        {
            case "RS_Interlude5_ChaseCatFindKey":
                // Shows the key for this sequence only. Nothing is stored, so the next house
                // configuration hides it again unless HOUSE_PICK_KEY is used.
                ActiveElementIfNeeded(ElementsID.KEY, true);
                break;
            case "RS_RoofMoonContemplating":
                // Calls the handler directly rather than raising the event, so the moon is stored
                // and shown at once.
                OnElementsPersistentEvent(new InterludePersistentElementsEvent(InterludeElementEventID.MOON, true));
                this.sky.enabled = true;
                // Alpha is reset to 0 first so the fade always starts from transparent. With a 4
                // second delay and a 15 second tween, the sky is invisible for 4 seconds and fully
                // opaque at 19 seconds.
                this.sky.color = new Color(this.sky.color.r, this.sky.color.g,this.sky.color.b, 0);
                this.sky.DOFade(1, 15f).SetDelay(4f);
                // BOOKSHELF_FIXED has no case in PerformActionElement, so this call only stores
                // $interludeObjectPersistent_BOOKSHELF_FIXED.
                OnElementsPersistentEvent(new InterludePersistentElementsEvent(InterludeElementEventID.BOOKSHELF_FIXED, true));
                break;
            case "RS_RooftopPersecutionAndMoonContemplation":
                OnElementsPersistentEvent(new InterludePersistentElementsEvent(InterludeElementEventID.MOON, true));
                this.sky.enabled = true;
                this.sky.color = new Color(this.sky.color.r, this.sky.color.g, this.sky.color.b, 0);
                // Same steps as the moon-contemplation sequence, but with a 15 second delay, so
                // the sky turns opaque 30 seconds after the call.
                this.sky.DOFade(1, 15f).SetDelay(15f);
                OnElementsPersistentEvent(new InterludePersistentElementsEvent(InterludeElementEventID.BOOKSHELF_FIXED, true));
                break;
            case "RS_AtticToGreenhouse":
                // The firefly moves only if its GameObject and SteeringBehavior are active. Its
                // active state is not changed here.
                this.firefly.GetComponent<SteeringBehavior>().MoveToGreenhouseFromAttic();
                break;        
            case "RS_WalkTunnel":
                this.firefly.GetComponent<SteeringBehavior>().MoveToHatchFromTunnel();
                break;
            case "RS_ThrowBookFromChairInitial":
            case "RS_ThrowBookFromChairFinal":
                // Both throw-book sequences show the monitor sprite, which the house baseline
                // hides again on the next configuration.
                this.monitorOnly.enabled = true;
                break;
            case "RS_GreenhouseOpenWindow":
                // Swaps back to the initial greenhouse table for this sequence only. The
                // persistent variables are untouched, so a later configuration may show the final
                // table again.
                this.greenhouseTableFinal.enabled = false;
                this.greenhouseTable.enabled = true;
                break;
            case "DS_DeathByGarbage":
                // Hides the mirrors without storing anything, so only direct calls or element
                // events can show them again.
                this.tubogganMirrors.enabled = false;
                break;
        }   
    }    
}
