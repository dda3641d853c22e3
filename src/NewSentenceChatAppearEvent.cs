/// <summary>
/// Game event with no payload; its type alone is the message.
/// </summary>
public class NewSentenceChatAppearEvent : GameStandardEvent {
	public NewSentenceChatAppearEvent() {

	}
}
