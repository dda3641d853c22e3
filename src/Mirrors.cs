/*
 * Mirrors acts only on target requests. Configurations 1 to 5 each enable one trigger and queue a
 * move toward it. The two mirror cases also switch on a matching reflex trigger that gets no
 * movement task. Traversal requests add nothing for any index. ResetRoom disables all seven
 * triggers, reflexes included.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mirrors : BaseRoom
{
    public TriggerElementWithEndPosition mirror1;
    public TriggerElementWithEndPosition mirror2;
    public TriggerElementWithEndPosition toboganSlide;
    public TriggerElementWithEndPosition toboganSlideLeft;
    public TriggerElement mirror1Reflex;
    public TriggerElement mirror2Reflex;
    public TriggerElement enterMirrorsDoor;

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
        // Recorded before the switch, so values outside 1 to 5 are stored but add no task.
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            // Example: configuration 1 enables mirror1 and mirror1Reflex but appends only one
            // MovementTask, to mirror1's trigger position. Configuration 2 does the same with the
            // second pair.
            case 1:
                DoActivateElement(mirror1, actionList);
                mirror1Reflex.ActivateElement();
                break;
            case 2:
                DoActivateElement(mirror2, actionList);
                mirror2Reflex.ActivateElement();
                break;
            case 3:
                DoActivateElement(toboganSlide, actionList);
                break;
            case 4:
                DoActivateElement(enterMirrorsDoor, actionList);
                break;
            case 5:
                DoActivateElement(toboganSlideLeft, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        mirror1.DeactivateElement();
        mirror2.DeactivateElement();
        toboganSlide.DeactivateElement();
        mirror1Reflex.DeactivateElement();
        mirror2Reflex.DeactivateElement();
        enterMirrorsDoor.DeactivateElement();
        toboganSlideLeft.DeactivateElement();
    }
}
