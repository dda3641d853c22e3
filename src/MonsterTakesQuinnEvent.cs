/*
 * Event with no data, queued by OnMonsterTakesQuinn; subscribers recognize it by its type.
 */
using UnityEngine;

public class MonsterTakesQuinnEvent : GameStandardEvent
{
}
