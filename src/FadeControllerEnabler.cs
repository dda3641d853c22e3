/*
 * Holds a single static flag that starts true and is shared by any code reading it.
 */
using UnityEngine;

public static class FadeControllerEnabler {
	public static bool enableAction = true;
}
