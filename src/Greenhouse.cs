/*
 * Greenhouse turns traversal and target requests into trigger activations plus queued moves, using
 * DoActivateElement for every case that acts. For traversal, it chooses between two tunnel-exit
 * triggers by house, and the persecution house gets its own variant. Target configurations 2 to 5,
 * 7, 8 and 11 to 13 each map to exactly one element. ResetRoom disables all eleven fields, both
 * tunnel variants included, so whichever exit was used is off afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class Greenhouse : BaseRoom
{
    public TriggerElementWithEndPosition flowers;
    public TriggerElementWithEndPosition leftWindow;
    public TriggerElementWithEndPosition beforeLeftWindow;
    public TriggerElementWithEndPosition entersWindow;
    public TriggerElementWithEndPosition leavesTunnel;
    public TriggerElementWithEndPosition leavesTunnelPersecution; 
    public TriggerElement moon;
    public TriggerElement standingNearDoor;
    public TriggerElement openDeviceAfterEnterGreenhouse;
    public TriggerElement greenhouseFlowers;
    public TriggerElement triggerBeforeFall;

    public override void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId houseID)
    {
        switch (roomIndex)
        {
            case 3:
                // Example: index 3 with HOUSE_ATTIC_PERSECUTION queues a move to
                // leavesTunnelPersecution. Index 3 with any other house, HOUSE_1 included, uses
                // leavesTunnel.
                if (houseID == HouseId.HOUSE_ATTIC_PERSECUTION)
                {
                    DoActivateElement(leavesTunnelPersecution, actionList);
                }
                else
                {
                    DoActivateElement(leavesTunnel, actionList);
                }
                break;
            // Index 15 is matched but adds nothing, the same as an unlisted index.
            case 15:
                break;
        }
    }

    /// <summary>
    /// The configuration is not stored in currentRoomConfiguration here. Values 1, 6, 9 and 10 add
    /// no task.
    /// </summary>
    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        switch (roomConfiguration)
        {
            case 2:
                DoActivateElement(flowers, actionList);
                break;
            case 3:
                DoActivateElement(moon, actionList);
                break;
            case 4:
                DoActivateElement(beforeLeftWindow, actionList);
                break;
            case 5:
                DoActivateElement(entersWindow, actionList);
                break;
            case 7:
                DoActivateElement(openDeviceAfterEnterGreenhouse, actionList);
                break;
            case 8:
                DoActivateElement(leftWindow, actionList);
                break;
            case 11:
                DoActivateElement(standingNearDoor, actionList);
                break;
            case 12:
                DoActivateElement(greenhouseFlowers, actionList);
                break;
            case 13:
                DoActivateElement(triggerBeforeFall, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        moon.DeactivateElement();
        leftWindow.DeactivateElement();
        beforeLeftWindow.DeactivateElement();
        entersWindow.DeactivateElement();
        leavesTunnel.DeactivateElement();
        openDeviceAfterEnterGreenhouse.DeactivateElement();
        flowers.DeactivateElement();
        standingNearDoor.DeactivateElement();
        greenhouseFlowers.DeactivateElement();
        triggerBeforeFall.DeactivateElement();
        leavesTunnelPersecution.DeactivateElement();
    }
}
