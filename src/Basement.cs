/*
 * Basement acts only on target requests. Each configuration from 1 to 6 enables one trigger and
 * queues a move to it. Configurations 1 and 5 also switch on a second trigger that gets no
 * movement task. Traversal requests add nothing for any index, and ResetRoom turns off all six
 * triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class Basement : BaseRoom
{
    public TriggerElement kidnapperUpStairs;
    public TriggerElement basementUpStairs;
    public TriggerElement freezeSpot;
    public TriggerElement deathByClimbWindowSpot;
    public TriggerElement deathByClimbVentSpot;
    public TriggerElement monstersDenSpot;

    private void Awake()
    {
    }

    /// <summary>
    /// The switch has only an empty case, so the action list is never changed here.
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
        // Stored before the switch, so unmatched values are recorded as well.
        currentRoomConfiguration = roomConfiguration;
        
        switch (roomConfiguration)
        {
            // kidnapperUpStairs is enabled but not queued, so only one MovementTask is appended,
            // toward basementUpStairs. Case 5 repeats this exactly.
            case 1:
                kidnapperUpStairs.ActivateElement();
                DoActivateElement(basementUpStairs, actionList);
                break;
            case 2:
                DoActivateElement(freezeSpot, actionList);
                break;
            case 3:
                DoActivateElement(deathByClimbWindowSpot, actionList);
                break;
            case 4:
                DoActivateElement(deathByClimbVentSpot, actionList);
                break;
            case 5:
                kidnapperUpStairs.ActivateElement();
                DoActivateElement(basementUpStairs, actionList);
                break;
            case 6:
                DoActivateElement(monstersDenSpot, actionList);
                break;
        }
    }

    public override void ResetRoom()
    {
        kidnapperUpStairs.DeactivateElement();
        basementUpStairs.DeactivateElement();
        freezeSpot.DeactivateElement();
        deathByClimbWindowSpot.DeactivateElement();
        deathByClimbVentSpot.DeactivateElement();
        monstersDenSpot.DeactivateElement();
    }
}
