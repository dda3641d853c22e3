/*
 * Holds a single process-wide flag, false at start, that any code can read or set.
 */
using UnityEngine;

public static class GoogleOverlayStatus
{
	public static bool isActive;
}
