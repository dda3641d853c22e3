/*
 * Base for every room: subclasses translate case numbers into element activations and movement
 * tasks, sharing DoActivateElement for the enable-then-move step.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseRoom : MonoBehaviour
{
    protected int currentRoomConfiguration;
    
    /// <summary>
    /// The HOUSE_1 default applies only when the call goes through a BaseRoom reference, because
    /// the overrides declare no default value.
    /// </summary>
    public abstract void AddTraversalTasksToActionList(List<ActionTask> actionList, int roomIndex, HouseId roomConfiguration = HouseId.HOUSE_1);
    public abstract void AddTargetActionTasksToActionList(List<ActionTask> actionList, int roomConfiguration);
    public abstract void ResetRoom();

    public void DoActivateElement(TriggerElement element, List<ActionTask> actionList)
    {
        element.ActivateElement();
        MovementTask movementTask = new MovementTask(element.trigger.transform.position);
        actionList.Add(movementTask);
    }
}
