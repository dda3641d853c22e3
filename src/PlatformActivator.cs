/*
 * Component that removes its GameObject at Start unless the running platform appears in
 * platformsAllowed.
 */
using UnityEngine;

public class PlatformActivator : MonoBehaviour
{
    public Platform[] platformsAllowed;

	private void Start()
	{
		Platform currentPlatform = PlatformsWrapper.instance.platformType;

		int destroy = platformsAllowed.Length;
		bool shouldBeDestroyed = false;
		for (int i = 0; i < destroy; i++)
		{
			Platform allowed = platformsAllowed[i];

			if (allowed == currentPlatform)
			{
				shouldBeDestroyed = true;
			}
		}

		// With no match, including an empty array, the object is destroyed.
		if (!shouldBeDestroyed)
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
