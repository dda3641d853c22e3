/*
 * Maps numeric request codes onto the attic's trigger elements. For each matched case,
 * DoActivateElement enables that element's collider and appends a movement task toward it.
 * Traversal requests and target requests use separate case tables. ResetRoom disables all eight
 * element fields, so the next request starts with every attic trigger off.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attic : BaseRoom
{
    public TriggerElementWithEndPosition stairs;
    public TriggerElementWithEndPosition door;
    public TriggerElementWithEndPosition hatchGoingDown;
    
    public TriggerElement boxes;
    public TriggerElement telescope;

    public TriggerElement openDevice;
    public TriggerElement exitLeftFromAtticFromGreenhouse;
    public TriggerElement fromStandToCrawl;

    /// <summary>
    /// Only room indices 1 and 14 add a task. Any other index leaves the list unchanged, and
    /// houseID is not consulted.
    /// </summary>
    public override void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId houseID)
    {
        switch (roomIndex)
        {
            case 1:
                DoActivateElement(stairs, actionList);
                break;
            case 14:
                DoActivateElement(door, actionList);
                break;
        }
    }

    /// <summary>
    /// The configuration is not stored in currentRoomConfiguration here. Unmatched values, such as
    /// 2 through 8, add nothing.
    /// </summary>
    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        switch (roomConfiguration)
        {
            case 0:
                DoActivateElement(stairs, actionList);
                break;
            case 1:
                DoActivateElement(boxes, actionList);
                break;
            case 9:
                DoActivateElement(openDevice, actionList);
                break;
            // Configurations 10 and 11 both activate the same exit element and queue the same
            // move.
            case 10:
                DoActivateElement(exitLeftFromAtticFromGreenhouse, actionList);
                break;
            case 11:
                DoActivateElement(exitLeftFromAtticFromGreenhouse, actionList);
                break;
            case 12:
                DoActivateElement(hatchGoingDown, actionList);
                break;
            case 13:
                DoActivateElement(fromStandToCrawl, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        stairs.DeactivateElement();
        boxes.DeactivateElement();
        telescope.DeactivateElement();
        exitLeftFromAtticFromGreenhouse.DeactivateElement();
        hatchGoingDown.DeactivateElement();
        door.DeactivateElement();
        openDevice.DeactivateElement();
        fromStandToCrawl.DeactivateElement();
    }
    
}
