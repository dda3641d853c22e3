/*
 * Carries no data; InteractiveBrick's handler for it cancels a pending ForceDeactivateBrick
 * invoke.
 */
using UnityEngine;

public class WallPuzzleCompleteEvent : GameStandardEvent { 

}
