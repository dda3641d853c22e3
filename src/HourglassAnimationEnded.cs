/*
 * Empty marker event queued when the hourglass animation finishes; WinContent reacts to it.
 */
using UnityEngine;

public class HourglassAnimationEnded : GameStandardEvent
{

}
