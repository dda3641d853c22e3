using UnityEngine;

//recurso usado en el sistema de eventos del juego
public class CameraFocusControlledEndEvent : GameStandardEvent
{
}
