/*
 * Empty marker event queued by WinContent once its noise phase has run for 3 s.
 */
using UnityEngine;

public class WinContentAnimationsEnded : GameStandardEvent
{

}
