using UnityEngine;

/// <summary>
/// The game's own log.
/// </summary>
public static class GameCore
{
	public static void Log(string message)
	{
		Debug.Log("[GameCore] " + message);
	}
}
