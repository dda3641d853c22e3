/*
 * Office maps traversal and target requests onto its triggers, enabling the chosen trigger and
 * queueing a move toward it through DoActivateElement. Traversal index 0 chooses between two door
 * variants by house, and index 3 uses the stairs from the attic. Target configurations 1 to 7 and
 * 10 to 14 each select one trigger, while 8 is matched without effect. ResetRoom disables all
 * sixteen trigger fields, openHatch included.
 */
using System.Collections.Generic;
using UnityEngine;

public class Office : BaseRoom
{
    public TriggerElementWithEndPosition door;
    public TriggerElementWithEndPosition doorRightWithBook;
    public TriggerElementWithEndPosition stairsToAttic;
    public TriggerElementWithEndPosition stairsFromAttic;
    public TriggerElementWithEndPosition fireplace;
    public TriggerElement library;
    public TriggerElement curtains;
    public TriggerElement wall;
    public TriggerElement touchWall;
    public TriggerElement sofa;
    public TriggerElement sarchSofa;
    public TriggerElement openHatch;
    public TriggerElement bookOnSofa;
    public TriggerElement idlePreStairsUp;
    public TriggerElement bothClocks;
    public TriggerElement locustBattle;
    

    public override void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId houseID)
    {
        switch (roomIndex)
        {
            case 0:
                // Example: index 0 with HOUSE_FIRST_FLOOR_WALKING_BOOK queues a move to
                // doorRightWithBook. With any other house it uses door, the same choice MainRoom
                // makes for its index 1.
                if (houseID == HouseId.HOUSE_FIRST_FLOOR_WALKING_BOOK)
                {
                    DoActivateElement(doorRightWithBook, actionList);
                }
                else
                {
                    DoActivateElement(door, actionList);
                }

                break;
            case 3:
                DoActivateElement(stairsFromAttic, actionList);
                break;
        }
    }

    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        // Stored before the switch, so 8, 9 and other unmatched values are still recorded.
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            case 1:
                DoActivateElement(library, actionList);
                break;
            case 2:
                DoActivateElement(curtains, actionList);
                break;
            case 3:
                DoActivateElement(wall, actionList);
                break;
            case 4:
                DoActivateElement(sofa, actionList);
                break;
            case 5:
                DoActivateElement(sarchSofa, actionList);
                break;
            case 6:
                DoActivateElement(fireplace, actionList);
                break;
            case 7:
                // stairsToAttic serves target configuration 7, while traversal index 3 uses the
                // separate stairsFromAttic. Both are turned off on reset.
                DoActivateElement(stairsToAttic, actionList);
                break;
            // Configuration 8 adds nothing, the same as the unlisted 9.
            case 8:
                break;
            case 10:
                DoActivateElement(bookOnSofa, actionList);
                break;
            case 11:
                DoActivateElement(idlePreStairsUp, actionList);
                break;
            case 12:
                DoActivateElement(touchWall, actionList);
                break;
            case 13:
                DoActivateElement(bothClocks, actionList);
                break;
            case 14:
                DoActivateElement(locustBattle, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        door.DeactivateElement();
        library.DeactivateElement();
        stairsToAttic.DeactivateElement();
        curtains.DeactivateElement();
        wall.DeactivateElement();
        sofa.DeactivateElement();
        sarchSofa.DeactivateElement();
        fireplace.DeactivateElement();
        openHatch.DeactivateElement();
        bookOnSofa.DeactivateElement();
        doorRightWithBook.DeactivateElement();
        stairsFromAttic.DeactivateElement();
        idlePreStairsUp.DeactivateElement();
        touchWall.DeactivateElement();
        bothClocks.DeactivateElement();
        locustBattle.DeactivateElement();
    }
}
