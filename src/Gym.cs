/*
 * Gym acts on target configurations 1 and 2, each enabling one trigger and queueing a move to it.
 * Traversal requests never add a task, and ResetRoom disables both triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gym : BaseRoom
{
    public TriggerElement enterCorridorFromLeft;
    public TriggerElement deathBySauna;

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

    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        // Recorded even when the value matches no case, such as 0 or 3.
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            case 1:
                DoActivateElement(enterCorridorFromLeft, actionList);
                break;
            case 2:
                DoActivateElement(deathBySauna, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        enterCorridorFromLeft.DeactivateElement();
        deathBySauna.DeactivateElement();
    }
}
