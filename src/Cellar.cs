/*
 * Cellar has no elements. Both request methods leave the action list unchanged for every input,
 * and ResetRoom does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cellar : BaseRoom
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
        // The value is still recorded in the inherited currentRoomConfiguration field, even though
        // no case acts on it.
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
