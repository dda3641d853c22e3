/// <summary>
/// None marks a device not yet detected. This global enum shadows UnityEngine.DeviceType.
/// </summary>
public enum DeviceType
{
    None,
    Phone,
    Tablet
}
