/*
 * Garbage has no elements to drive. Every traversal and target request leaves the action list as
 * it was, and ResetRoom has nothing to turn off.
 */
using System.Collections.Generic;
using UnityEngine;

public class Garbage : BaseRoom
{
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
        // The configuration is kept in currentRoomConfiguration even though the switch below never
        // acts on it.
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            case 1:
                break;
        }
    }

    public override void ResetRoom()
    {
    }
}
