namespace InControl
{
	public enum TouchType
	{
		/// <summary>
		/// Each comment below describes the member above it, not the one after it.
		/// </summary>
		Direct,
		// A touch that happened directly on a surface. (DEFAULT)
		Indirect,
		// A touch that happened indirectly on a surface. (ex: trackpads)
		Stylus,
		// The event was from a stylus (since: iOS9.1 tvOS9.1)
		Mouse // Mouse pointer.
	}
}
