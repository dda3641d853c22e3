/*
 * Bathroom enables the door trigger for traversal index 0, and the mirror or sink trigger for
 * target configurations 1 and 2. Each time it appends a MovementTask to the chosen trigger's
 * position. These steps are written inline but follow DoActivateElement's order: enable first,
 * then queue the move. ResetRoom disables all three triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bathroom : BaseRoom
{
    public TriggerElementWithEndPosition door;
    public TriggerElement bathroomSink;
    public TriggerElement mirror;

    public override void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId houseID)
    {
        switch (roomIndex)
        {
            case 0:
                door.ActivateElement();
                var movementTask = new MovementTask(door.trigger.transform.position);
                actionList.Add(movementTask);
                break;
        }
    }

    /// <summary>
    /// The configuration is not stored in currentRoomConfiguration here. Values other than 1 and 2
    /// add nothing.
    /// </summary>
    public override void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration)
    {
        switch (roomConfiguration)
        {
            case 1:
                mirror.ActivateElement();
                MovementTask task1 = new MovementTask(mirror.trigger.transform.position);
                actionList.Add(task1);
                break;
            case 2:
                bathroomSink.ActivateElement();
                MovementTask task2 = new MovementTask(bathroomSink.trigger.transform.position);
                actionList.Add(task2);
                break;
        }
    }

    public override void ResetRoom()
    {
        door.DeactivateElement();
        mirror.DeactivateElement();
        bathroomSink.DeactivateElement();
    }
}
