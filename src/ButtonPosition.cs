/// <summary>
/// Slot of a reply button, from left to right.
/// </summary>
public enum ButtonPosition
{
    Left,
    Center,
    Right
}
