namespace InControl
{
	/// <summary>
	/// This interface describes an input control source, which can be bound to an actions.
	/// Anything implementing this interface can used as an action binding.
	/// </summary>
	public interface InputControlSource
	{
		/// <summary>
		/// A source gives both an analog value and a pressed state for the same device.
		/// </summary>
		float GetValue(InputDevice inputDevice);
		bool GetState(InputDevice inputDevice);
	}
}
