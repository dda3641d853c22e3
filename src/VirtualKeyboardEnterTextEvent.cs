/*
 * Event reporting the result of virtual keyboard entry: the target InputField, whether input was
 * cancelled, and the entered text.
 */
using UnityEngine.UI;

public class VirtualKeyboardEnterTextEvent : GameStandardEvent 
{
    public VirtualKeyboardEnterTextEvent(InputField inputField, bool cancelled, string text)
    {
        this.inputField = inputField;
        this.cancelled = cancelled;
        this.text = text;
    }

	public InputField inputField { get; private set; }

	public bool cancelled { get; private set; }

    public string text { get; private set; }
}
