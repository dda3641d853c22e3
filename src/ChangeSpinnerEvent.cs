/// <summary>
/// Game event carrying a spinner type string and a sentence ID, both fixed when the event is
/// constructed.
/// </summary>
public class ChangeSpinnerEvent : GameStandardEvent {
	public string type { get; private set; }
	public int sentenceID { get; private set; }

	public ChangeSpinnerEvent(string type, int sentenceID) {
		this.type = type;
		this.sentenceID = sentenceID;
	}
}
