using UnityEngine;

//recurso usado en el sistema de eventos del juego
public class CameraFocusControlledEvent : GameStandardEvent
{
    /// <summary>
    /// Holds the value passed to InterludeCharacterAnimationEvents.CameraFocusControlled,
    /// unchanged.
    /// </summary>
    public CameraFocusControlledEase isEased;

    public CameraFocusControlledEvent(CameraFocusControlledEase isEased)
    {
        this.isEased = isEased;
    }
}
