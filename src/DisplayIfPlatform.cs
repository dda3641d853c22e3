using UnityEngine;

/// <summary>
/// Display an object if the game is running on any of the platforms
/// </summary>
public class DisplayIfPlatform : MonoBehaviour
{
    public Platform[] platformsToShow;

    /// <summary>
    /// Destroys the object unless the current platform is in platformsToShow; an empty array always
    /// destroys it. Needs the wrapper's Awake to have run first.
    /// </summary>
    void Start()
    {
        Platform currentPlatform = PlatformsWrapper.instance.platformType;
        int size = platformsToShow.Length;
        bool showObject = false;
        for (int i = 0; i < size; i++)
        {
            Platform platform = platformsToShow[i];
            if (platform == currentPlatform)
            {
                showObject = true;
                break;
            }
        }

        if (!showObject)
        {
            Destroy(this.gameObject);
        }
    }
}
