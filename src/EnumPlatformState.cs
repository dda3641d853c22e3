/// <summary>
/// Connection state, with Unknown as the zero default, and errors for data access while not online.
/// </summary>
public enum OnlineState
{
	Unknown,
	Offline,
	Online
}

public enum PlatformError
{
	None,
	ErrorRetrievingDataNotOnline,
	ErrorPersistingDataNotOnline
}
