/// <summary>
/// Event carrying a single float, porcentaje, for a zoom update; it cannot change after
/// construction.
/// </summary>
public class ZoomUpdateEvent : GameStandardEvent
{
	public ZoomUpdateEvent(float porcentaje)
    {
        this.porcentaje = porcentaje;
    }

    public float porcentaje { get; private set; }
}
