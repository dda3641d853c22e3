/*
 * Kitchen maps target configurations 1 to 14 one-to-one onto its triggers. Each chosen trigger is
 * enabled and a move toward it is queued through DoActivateElement, while traversal requests add
 * nothing. ResetRoom switches off every trigger field, including walkTrip. In this class, walkTrip
 * is activated only by ActivateOrganicElementsIfSuitable. That method reads and writes a flag in
 * the flow controller's variable storage and acts only during an interlude. Once the flag is true,
 * it does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Kitchen : BaseRoom
{
    public TriggerElementWithEndPosition downFromWall;
    public TriggerElement openDevice;
    public TriggerElement fridge;
    public TriggerElement cellarEntry;
    public TriggerElement tvTrigger;
    public TriggerElement removeDebris;
    public TriggerElement openDrawers;
    public TriggerElement floorClues;
    public TriggerElement touchWallLeft;
    public TriggerElement touchWallRight;
    public TriggerElement seatAtTable;
    public TriggerElement touchTube;
    public TriggerElement kickWall;
    public TriggerElementWithEndPosition searchingClues;
    
    /// <summary>
    /// walkTrip is not part of any switch case. ActivateOrganicElementsIfSuitable enables it
    /// without queueing a movement task.
    /// </summary>
    public TriggerElementWithEndPosition walkTrip;

    private void Awake()
    {
    }

    public override void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId houseID)
    {
        switch (roomIndex)
        {
            case 1:
            {
                break;
            }
        }
    }

    /// <summary>
    /// Example: configuration 9 enables searchingClues and appends one MovementTask to its trigger
    /// position. Configuration 0 or 15 only records the value.
    /// </summary>
    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        currentRoomConfiguration = roomConfiguration;

        switch (roomConfiguration)
        {
            case 1:
                DoActivateElement(openDevice, actionList);
                break;
            case 2:
                DoActivateElement(downFromWall, actionList);
                break;
            case 3:
                DoActivateElement(fridge, actionList);
                break;
            case 4:
                DoActivateElement(cellarEntry, actionList);
                break;
            case 5:
                DoActivateElement(tvTrigger, actionList);
                break;
            case 6:
                DoActivateElement(removeDebris, actionList);
                break;
            case 7:
                DoActivateElement(openDrawers, actionList);
                break;
            case 8:
                DoActivateElement(floorClues, actionList);
                break;
            case 9:
                DoActivateElement(searchingClues, actionList);
                break;
            case 10:
                DoActivateElement(touchWallLeft, actionList);
                break;
            case 11:
                DoActivateElement(touchWallRight, actionList);
                break;
            case 12:
                DoActivateElement(seatAtTable, actionList);
                break;
            case 13:
                DoActivateElement(touchTube, actionList);
                break;
            case 14:
                DoActivateElement(kickWall, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        openDevice.DeactivateElement();
        downFromWall.DeactivateElement();
        fridge.DeactivateElement();
        cellarEntry.DeactivateElement();
        tvTrigger.DeactivateElement();
        removeDebris.DeactivateElement();
        openDrawers.DeactivateElement();
        floorClues.DeactivateElement();
        searchingClues.DeactivateElement();
        walkTrip.DeactivateElement();
        touchWallLeft.DeactivateElement();
        touchWallRight.DeactivateElement();
        seatAtTable.DeactivateElement();
        touchTube.DeactivateElement();
        kickWall.DeactivateElement();

    }

    private void ActivateOrganicElementsIfSuitable()
    {
        // The controller and its variable storage are both checked before the flag is read. If
        // either is missing, the method returns without changing anything.
        if (FlowController.instance != null && FlowController.instance.variableStorage != null)
        {
            if (InterludeController.instance.isInterlude)
            {
                string variableName = "$done_once_walkTripKitchen";

                // Proceeds only while the stored flag is false. Once a successful roll below sets
                // the flag to true, later calls stop here.
                if (!FlowController.instance.variableStorage.GetValue(variableName).boolValue)
                {
                    if (Utils.ChancePercent(100))
                    {
                        // Only the trigger is enabled; no MovementTask is queued, because this
                        // method has no action list.
                        walkTrip.ActivateElement();
                        FlowController.instance.variableStorage.SetValue(variableName, new Yarn.Value(true));
                    }
                }
            }
        }
    }
}
