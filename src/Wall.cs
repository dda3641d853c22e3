/*
 * Wall enables stairsDownFromOffice for traversal index 1, and standingAtWall for target
 * configurations 1 and 2. Each time it appends a MovementTask to that trigger's position.
 * ResetRoom disables both triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wall : BaseRoom
{
    public TriggerElement standingAtWall;
    public TriggerElementWithEndPosition stairsDownFromOffice;

    private void Awake()
    {
    }

    public override void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId houseID)
    {
        // Only index 1 adds a task; houseID is ignored.
        switch (roomIndex)
        {
            case 1:
            {
                DoActivateElement(stairsDownFromOffice, actionList);
                break;
            }
        }
    }

    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            // Configurations 1 and 2 are handled identically, so either one queues the same move
            // to standingAtWall.
            case 1:
                DoActivateElement(standingAtWall, actionList);
                break;
            case 2:
                DoActivateElement(standingAtWall, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        standingAtWall.DeactivateElement();
        stairsDownFromOffice.DeactivateElement();
    }
}
