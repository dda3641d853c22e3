/// <summary>
/// Game event with no payload; raising it is the whole message.
/// </summary>
public class DeviceBrokenEvent : GameStandardEvent {
	public DeviceBrokenEvent() {
	}
}
