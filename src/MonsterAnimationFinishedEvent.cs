/*
 * Event with no data, queued when the monster's animation finishes; subscribers recognize it by
 * its type.
 */
using UnityEngine;

public class MonsterAnimationFinishedEvent : GameStandardEvent
{
}
