/// <summary>
/// Game event carrying a sentence ID, fixed at construction.
/// </summary>
public class SentenceShowFinalEvent : GameStandardEvent {
	public int sentenceID { get; private set; }

	public SentenceShowFinalEvent(int sentenceID) {
		this.sentenceID = sentenceID;
	}
}
