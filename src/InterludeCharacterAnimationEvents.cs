/*
 * Turns calls from animations into game events. Most methods wrap their argument in an event
 * object and pass it to EventManager.Instance.TriggerEvent. A few act directly on this object's
 * SpriteRenderer, the parent CharacterMovement or InterludeController. Activate and Deactivate
 * pairs send the same event type with a true or false flag, so listeners tell showing from hiding
 * by that flag alone.
 */
using UnityEngine;
using DG.Tweening;

//script usado para desencadenar eventos del juego desde las animaciones
//script utilizado en las acciones interactivas del juego 
public class InterludeCharacterAnimationEvents : MonoBehaviour
{
    public void AnimationEvent(InterludeAnimationEvent.EventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeAnimationEvent(eventID));

    }

    public void MovementEvent(InterludeMovementEvent.EventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeMovementEvent(eventID));

    }

    public void CharacterPositionEvent(InterludeCharacterPositionEvent.CharacterPositionEventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeCharacterPositionEvent(eventID));
    }

    public void DoCharacterIsMoving()
    {
        // Unlike the other relays, this goes through QueueEvent rather than TriggerEvent.
        EventManager.Instance.QueueEvent(new CharacterStartedMovingEvent());
    }
    public void ActivateElementsEvent(InterludeElementEventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeElementsEvent(eventID, true));

    }

    public void ActivatePersistentElementsEvent(InterludeElementEventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludePersistentElementsEvent(eventID, true));

    }

    //activate this event to make the elements disappear
    public void DeactivateElementsEvent(InterludeElementEventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeElementsEvent(eventID, false));
    }

    public void DeactivatePersistentElementsEvent(InterludeElementEventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludePersistentElementsEvent(eventID, false));
    }

    public void ActivateDeathElementsEvent(InterludeDeathElementEventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeDeathElementsEvent(eventID, true));
    }

    public void DeactivateDeathElementsEvent(InterludeDeathElementEventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeDeathElementsEvent(eventID, false));
    }

    public void LightsEvent(InterludeLightsEvent.EventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeLightsEvent(eventID));

    }

    public void CameraShakeEvent(InterludeShakeEvent.EventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeShakeEvent(eventID));
    }

    public void CameraEvent(InterludeCameraEvent.EventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeCameraEvent(eventID));
    }

    public void DeathAnimationFinishedEvent()
    {
        // Calls InterludeController.instance directly instead of raising an event, so that
        // controller must exist when the death animation reaches this point.
        InterludeController.instance.ShowDeathSceneUserInterface();
    }

    public void ChangeMovementType(MovementType type)
    {
        // Looks up CharacterMovement on this object or its parents at every call. If none is
        // found, GetComponentInParent returns null and the SetMovementType call throws.
        GetComponentInParent<CharacterMovement>().SetMovementType(type);
    }

    public void CameraFocusControlled(CameraFocusControlledEase isEased)
    {
        EventManager.Instance.TriggerEvent(new CameraFocusControlledEvent(isEased));
    }

    public void CameraFocusControlledEnd()
    {
        EventManager.Instance.TriggerEvent(new CameraFocusControlledEndEvent());
    }

    public void ChangeDepth(DepthLayer layer)
    {
        // BACKGROUND puts the sprite at order 5 and FOREGROUND at 15. Any other DepthLayer value
        // leaves the order as it was.
        switch (layer)
        {
            case DepthLayer.BACKGROUND:

                GetComponent<SpriteRenderer>().sortingOrder = 5; 
                break;

            case DepthLayer.FOREGROUND:

                GetComponent<SpriteRenderer>().sortingOrder = 15; 
                break;
        }
    }

    public void SwapLayer(string layer)
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        // Order 10 sits between the 5 and 15 that ChangeDepth uses, and it is applied together
        // with the named sorting layer.
        renderer.sortingOrder = 10;
        renderer.sortingLayerName = layer;
    }

    public void StartScaringCat()
    {
        // The flag starts the cat reaction when true. StopScaringCat sends the same event type
        // with false.
        EventManager.Instance.TriggerEvent(new ScareCatIfNearEvent(true));
    }

    public void StopScaringCat()
    {
        EventManager.Instance.TriggerEvent(new ScareCatIfNearEvent(false));
    }

    public void TriggerCatScriptedEvent(InterludeCatScriptedEvent.EventID eventID)
    {
        EventManager.Instance.TriggerEvent(new InterludeCatScriptedEvent(eventID));
    }

}
