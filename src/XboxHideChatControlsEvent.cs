/// <summary>
/// Data-free event; WarningChatController fades its warning out when one arrives.
/// </summary>
public class XboxHideChatControlsEvent : GameStandardEvent
{

}
