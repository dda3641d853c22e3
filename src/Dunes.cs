/*
 * Dunes acts only on target requests. Configurations 2 to 5 each enable one trigger and queue a
 * move to it, while configuration 1 and any other value add nothing. Traversal requests never
 * change the list. ResetRoom turns off all four triggers, so only triggers activated afterwards
 * are live.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dunes : BaseRoom
{
    public TriggerElementWithEndPosition dunesExit;
    public TriggerElementWithEndPosition enterLeftDoorHall;
    public TriggerElement enterGym;
    public TriggerElement enterDunes;

    private void Awake()
    {
    }

    /// <summary>
    /// The only case is empty, so no index adds a task.
    /// </summary>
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

    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            // Configuration 1 is recorded above but produces no task, leaving the list as it was.
            case 1:
                break;
            case 2:
                DoActivateElement(dunesExit, actionList);
                break;
            case 3:
                DoActivateElement(enterGym, actionList);
                break;
            case 4:
                DoActivateElement(enterLeftDoorHall, actionList);
                break;
            case 5:
                DoActivateElement(enterDunes, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        dunesExit.DeactivateElement();
        enterGym.DeactivateElement();
        enterLeftDoorHall.DeactivateElement();
        enterDunes.DeactivateElement();
    }
}
