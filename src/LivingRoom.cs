/*
 * LivingRoom acts on target configurations 1 and 2, each enabling one trigger and queueing a move
 * toward it through DoActivateElement. Traversal requests leave the list unchanged, and ResetRoom
 * disables both triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class LivingRoom : BaseRoom
{
    public TriggerElementWithEndPosition livingOuterRight;
    public TriggerElement enterHall;
    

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
        // Stored before the switch, so unmatched values are recorded too.
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            case 1:
                DoActivateElement(livingOuterRight, actionList);
                break;
            case 2:
                DoActivateElement(enterHall, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        livingOuterRight.DeactivateElement();
        enterHall.DeactivateElement();
    }
}
