/*
 * Fountain acts only on target requests. Configurations 1, 2, 4 and 5 each enable one trigger and
 * queue a move toward it. Traversal requests leave the list unchanged for every index. ResetRoom
 * disables all four triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fountain : BaseRoom
{
    public TriggerElementWithEndPosition exitFountain;
    public TriggerElementWithEndPosition enterRightDoorHall;
    public TriggerElement enterPrayer;
    public TriggerElement enterFountain;

    private void Awake()
    {
    }

    /// <summary>
    /// The only case is empty, so nothing is ever appended here.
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
        
        // There is no case 3, so configuration 3, like any other unlisted value, is recorded but
        // adds no task.
        switch (roomConfiguration)
        {
            case 1:
                DoActivateElement(exitFountain, actionList);
                break;
            case 2:
                DoActivateElement(enterPrayer, actionList);
                break;
            case 4:
                DoActivateElement(enterRightDoorHall, actionList);
                break;
            case 5:
                DoActivateElement(enterFountain, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        exitFountain.DeactivateElement();
        enterPrayer.DeactivateElement();
        enterRightDoorHall.DeactivateElement();
        enterFountain.DeactivateElement();
    }
}
