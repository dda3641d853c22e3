/*
 * MainRoom turns traversal and target requests into trigger activations plus queued moves. On
 * every target request, it may also switch on a one-off walk trip trigger. Traversal picks the
 * right door variant by house, and the left door for index 2. Target handling first records the
 * configuration, then runs the walk trip check, then activates the element for configurations 1 to
 * 13. ResetRoom turns off all fifteen trigger fields, so neither door variant nor a walk trip that
 * fired stays enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainRoom : BaseRoom
{
    public TriggerElement desk;
    public TriggerElement brokenPlates;
    public TriggerElement fluorescent;
    public TriggerElementWithEndPosition doorRight;
    public TriggerElementWithEndPosition doorRightWithBook;
    public TriggerElementWithEndPosition doorLeft;

    public TriggerElementWithEndPosition searchingClues;
    public TriggerElement floorClues;
    
    public TriggerElement doorLeftInteract;
    public TriggerElement doorRightInteract;
    public TriggerElement pickingKey;
    public TriggerElement standFour;
    public TriggerElement bookTable;
    public TriggerElement peelingWallpaper;
    
    public TriggerElementWithEndPosition walkTrip;

    public override void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId houseID)
    {
        switch (roomIndex)
        {
            case 1:
                // Example: index 1 with HOUSE_FIRST_FLOOR_WALKING_BOOK queues a move to
                // doorRightWithBook. Any other house, including the HOUSE_1 default, uses
                // doorRight.
                if (houseID == HouseId.HOUSE_FIRST_FLOOR_WALKING_BOOK)
                {
                    DoActivateElement(doorRightWithBook, actionList);
                }
                else
                {
                    DoActivateElement(doorRight, actionList);
                }

                break;
            case 2:
                DoActivateElement(doorLeft, actionList);
                break;
        }
    }

    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        currentRoomConfiguration = roomConfiguration;
        
        
        // Runs before the switch, so a walk trip trigger can be enabled alongside the configured
        // element. It adds no task to actionList.
        ActivateOrganicElementsIfSuitable();
       
        switch (roomConfiguration)
        {
            case 1:
                DoActivateElement(desk, actionList);
                break;
            case 2:
                DoActivateElement(floorClues, actionList);
                break;
            case 3:
                DoActivateElement(fluorescent, actionList);
                break;
            case 4:
                // Configurations 4, 9 and 11 all activate doorRightInteract and queue the same
                // move.
                DoActivateElement(doorRightInteract, actionList);
                break;
            case 5:
                DoActivateElement(doorLeftInteract, actionList);
                break;
            case 6:
                DoActivateElement(searchingClues, actionList);
                break;
            case 7:
                DoActivateElement(pickingKey, actionList);
                break;
            case 8:
                DoActivateElement(standFour, actionList);
                break;
            case 9:
                DoActivateElement(doorRightInteract, actionList);
                break;
            case 10:
                DoActivateElement(brokenPlates, actionList);
                break;
            case 11:
                DoActivateElement(doorRightInteract, actionList);
                break;
            case 12:
                DoActivateElement(bookTable, actionList);
                break;
            case 13:
                DoActivateElement(peelingWallpaper, actionList);
                break;
        }
    }

    /// <summary>
    /// pickingKey is in this list, so it does not stay live after a reset.
    /// </summary>
    public override void ResetRoom()
    {
        doorRight.DeactivateElement();
        doorRightWithBook.DeactivateElement();
        doorLeft.DeactivateElement();
        desk.DeactivateElement();
        fluorescent.DeactivateElement();
        doorLeftInteract.DeactivateElement();
        doorRightInteract.DeactivateElement();
        floorClues.DeactivateElement();
        searchingClues.DeactivateElement();
        standFour.DeactivateElement();
        pickingKey.DeactivateElement();
        walkTrip.DeactivateElement();
        brokenPlates.DeactivateElement();
        bookTable.DeactivateElement();
        peelingWallpaper.DeactivateElement();
    }

    private void ActivateOrganicElementsIfSuitable()
    {
        // The controller and its variable storage must both exist; otherwise nothing happens and
        // the flag is not read.
        if (FlowController.instance != null && FlowController.instance.variableStorage != null)
        {
            if (InterludeController.instance.isInterlude)
            {
                string variableName = "$done_once_walkTrip";

                // Once this flag is true, later calls skip the roll. The walk trip is therefore
                // enabled at most once for as long as the stored flag stays true.
                if (!FlowController.instance.variableStorage.GetValue(variableName).boolValue)
                {
                    // Utils.ChancePercent(25) gates the activation. The flag is set only inside
                    // this branch, so a failed roll leaves the trip available on the next target
                    // request.
                    if (Utils.ChancePercent(25))
                    {
                        walkTrip.ActivateElement();
                        FlowController.instance.variableStorage.SetValue(variableName, new Yarn.Value(true));
                    }
                }
            }
        }
    }
}
