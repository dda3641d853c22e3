/// <summary>
/// Payload-free event whose type alone signals that user data was retrieved.
/// </summary>
public class UserDataRetrievedEvent : GameStandardEvent
{
}
