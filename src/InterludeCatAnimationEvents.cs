/*
 * Relays cat animation event ids to EventManager as InterludeCatAnimationEvent, sets the sprite
 * sorting order to 0 or 10 by depth layer, and writes the parent selector's isAboveHeater flag,
 * where any nonzero int means true.
 */
using UnityEngine;

public class InterludeCatAnimationEvents : MonoBehaviour
{
    public void AnimationEvent(InterludeAnimationEvent.EventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeCatAnimationEvent(eventID));
    }

    public void ChangeDepth(DepthLayer layer)
    {
        switch(layer)
        {
            case DepthLayer.BACKGROUND:
                GetComponent<SpriteRenderer>().sortingOrder = 0;
                break;
            case DepthLayer.FOREGROUND:
                GetComponent<SpriteRenderer>().sortingOrder = 10;
                break;
        }
    }

    public void IsAboveHeater(int isAbove)
    {
        GetComponentInParent<CatActionSelector>().isAboveHeater = (isAbove != 0);
    }
    
}
