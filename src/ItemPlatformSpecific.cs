/*
 * In Start, deactivates its GameObject unless the current platform type is listed in
 * allowedPlatforms. An empty list always deactivates it, and a missing PlatformsWrapper leaves it
 * as it is.
 */
using UnityEngine;
using DG.Tweening;

public class ItemPlatformSpecific : MonoBehaviour {

    public Platform[] allowedPlatforms;

    void Start()
    {
        if(PlatformsWrapper.instance == null)
        {
            return;
        }
        bool isHit = false;
        for (int i = 0; i < allowedPlatforms.Length; i++)
        {
            Platform platform = allowedPlatforms[i];
            if (platform == PlatformsWrapper.instance.platformType)
            {
                isHit = true;
            }
        }
        if(!isHit)
        {
            this.gameObject.SetActive(false);
        } 
    }

    void Update()
    {
    }

}
