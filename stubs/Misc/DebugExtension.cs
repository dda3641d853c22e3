// Stand-in for DebugExtension (debug drawing helpers): draws nothing.
using UnityEngine;

public static class DebugExtension
{
	public static void DebugCircle(Vector3 position, Vector3 up, Color color, float radius, float duration, bool depthTest = true) { }
}
