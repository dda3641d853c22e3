/*
 * Sauna acts on one target configuration: 1 enables its single trigger and queues a move toward
 * it. Every traversal index and every other configuration leaves the list unchanged, and ResetRoom
 * disables the trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sauna : BaseRoom
{
    public TriggerElement enterCorridorFromRight;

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
        // Recorded even for unmatched values.
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            case 1:
                DoActivateElement(enterCorridorFromRight, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        enterCorridorFromRight.DeactivateElement();
    }
}
