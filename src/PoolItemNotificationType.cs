/// <summary>
/// Ways a pooled item can be notified: none, an interface, SendMessage or BroadcastMessage.
/// </summary>
public enum PoolItemNotificationType
{
	None,
	Interface,
	SendMessage,
	BroadcastMessage
}
