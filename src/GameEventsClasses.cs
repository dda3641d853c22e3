/*
 * Declares the payload classes for the game's event system. Each one derives from
 * GameStandardEvent, is built through its constructor and carries only what its listeners read.
 * Values are either properties with private setters, fixed once the event is built, or public
 * fields that can still be written afterwards. Classes with no payload signal by their type alone.
 */
using UnityEngine;

//Game events
/*
 * Event suffix
 * One word camel case for Event classes
 * 
 * Event subclasses MUST have a Constructor and be instantiated via this constructor
 */

public class ChangeSceneEvent : GameStandardEvent {

	public ChangeSceneEvent(int sceneToLoad)
	{
        this.sceneToLoad = sceneToLoad;
	}
    public int sceneToLoad {get;private set;}

}

public class ChapterCompleteEvent : GameStandardEvent {

	public ChapterCompleteEvent()
	{
		
	}
}

public class KillSceneStartEvent : GameStandardEvent {

	public KillSceneStartEvent()
	{

	}
}

public class MenuFinishedLoadingEvent : GameStandardEvent {

	public MenuFinishedLoadingEvent()
	{
		
	}
}

public class PuzzleEndEvent : GameStandardEvent {

	public PuzzleEndEvent(bool puzzleResult, int puzzleID)
	{
		this.puzzleResult = puzzleResult;
		this.puzzleID = puzzleID;
	}

	public bool puzzleResult {get; private set;}
	/// <summary>
	/// Unlike puzzleResult, this is a public field, so any holder of the event can overwrite it
	/// after construction.
	/// </summary>
	public int puzzleID;
}

public class PuzzleStartEvent : GameStandardEvent {

	public PuzzleStartEvent()
	{
		
	}
}

/// <summary>
/// Both values are stored as plain ints rather than enum values. Callers cast SceneEventType and
/// SceneType to int, and nothing checks the ints against those enums.
/// </summary>
public class SceneEvent : GameStandardEvent
{
	/// <summary>
	/// Values of type. SCENE_CHANGE is raised with the id of the scene being left.
	/// </summary>
	public enum SceneEventType
	{
		/// <summary>
		/// The values are implicit, so SCENE_START is 0, SCENE_INTERACTION is 1, SCENE_END is 2 and
		/// SCENE_CHANGE is 3.
		/// </summary>
		SCENE_START,
		SCENE_INTERACTION,
		SCENE_END,
		SCENE_CHANGE
	}

	/// <summary>
	/// Values of id: the scene's build index. ENDING_SCENE matches no build index.
	/// </summary>
	public enum SceneType
	{
		/// <summary>
		/// The values are explicit and leave gaps, such as 4 and 13 to 27, so an id cast back to
		/// SceneType may match no named member.
		/// </summary>
		INTRO_SCENE = 3,
		MAIN_SCENE = 5,
		SPLITSCREEN_MAIN_SCENE = 6,
		CUTSCENE_SCENE = 7,
		PESSOA_SENTENCE_SCENE = 8,
		DEATH_SCENE = 9,
		STATS_VIEW_SCENE = 10,
		CHAPTER_SCENE = 11,
		INTERLUDE_SCENE = 12,
		CREDITS_SCENE = 28,
		FINAL_SCENE = 29,
		ENDING_SCENE = 30
	}

	/// <summary>
	/// Example: new SceneEvent((int)SceneEventType.SCENE_END, (int)SceneType.MAIN_SCENE) carries
	/// type 2 and id 5.
	/// </summary>
	public SceneEvent(int type, int id)
	{
		this.id = id;
		this.type = type;
	}

	public int id { get; private set; }
	public int type { get; private set; }
}

public class ScreenWritingEndEvent : GameStandardEvent {

	public ScreenWritingEndEvent()
	{
		
	}
}

/// <summary>
/// This class has the same two fields as SentenceShowEvent and SentenceUserAddSilentlyEvent, so
/// only the class separates the three.
/// </summary>
public class SentenceAddSilentlyEvent : GameStandardEvent {

	public SentenceAddSilentlyEvent(string sentence, string sentenceID)
	{
		this.sentence = sentence;
		this.sentenceID = sentenceID;
	}

	public string sentence;
	public string sentenceID;
}


public class SentenceShowEvent : GameStandardEvent
{

	public SentenceShowEvent(string sentence, string sentenceID)
	{
		this.sentence = sentence;
		this.sentenceID = sentenceID;
	}

	public string sentence;
	public string sentenceID;
}

public class SentenceUpdateEvent : GameStandardEvent {

	/// <summary>
	/// Values of updateType; END_WRITING_EVENT is 2.
	/// </summary>
	public enum SentenceUpdateState
	{
		/// <summary>
		/// These are implicit values, so START_WRITING is 0 and WRITING_EVENT is 1.
		/// </summary>
		START_WRITING,
		WRITING_EVENT,
		END_WRITING_EVENT
	}

	/// <summary>
	/// Any int is accepted, including values outside SentenceUpdateState.
	/// </summary>
	public SentenceUpdateEvent(int updateType)
	{
		this.updateType = updateType;
	}

	public int updateType {get; private set;}
}

public class SentenceUserAddSilentlyEvent : GameStandardEvent {

	public SentenceUserAddSilentlyEvent(string sentence, string sentenceID)
	{
		this.sentence = sentence;
		this.sentenceID = sentenceID;
	}

	public string sentence;
	public string sentenceID;
}

public class AnswerShownEvent : GameStandardEvent {

	public AnswerShownEvent()
	{
		
	}
}

public class BackgroundWebcamImageEvent : GameStandardEvent {

	public BackgroundWebcamImageEvent(string backgroundID)
	{
		this.backgroundID = backgroundID;
	}

	public string backgroundID {get; private set;}
}

public class FeedbackEndEvent : GameStandardEvent {
        
    public FeedbackEndEvent(string id, string text, int value)
	{
		this.id = id;
		this.text = text;
		this.value = value;
	}

	public string id {get; private set;}
	public string text {get; private set;}
	public int value {get; private set;}
}

public class FeedbackReleasedEvent : GameStandardEvent {
        
    public FeedbackReleasedEvent(ButtonPosition buttonPosition, string feedbackText, int optionIndex)
	{
		this.buttonPosition = buttonPosition;
		this.feedbackText = feedbackText;
		this.optionIndex = optionIndex;
	}

	public ButtonPosition buttonPosition {get; private set;}
	public string feedbackText {get; private set;}
	public int optionIndex {get; private set;}
}

public class FeedbackShowEvent : GameStandardEvent {
        
    public FeedbackShowEvent(FeedbackModel feedbackModel)
	{
		this.feedbackModel = feedbackModel;
	}

	public FeedbackModel feedbackModel {get; private set;}
}

public class InputNameUpdateEvent : GameStandardEvent {
        
    public InputNameUpdateEvent(bool nameIsValid)
	{
		this.nameIsValid = nameIsValid;
	}

	public bool nameIsValid {get; private set;}
}

public class NameShownEvent : GameStandardEvent {

	public NameShownEvent()
	{
		
	}
}

public class SendInputNameReleasedEvent : GameStandardEvent {
        
    public SendInputNameReleasedEvent(string inputName)
	{
		this.inputName = inputName;
	}

	public string inputName {get; private set;}
}

public class SendReleasedEvent : GameStandardEvent {
        
    public SendReleasedEvent(string chatSentence)
	{
		this.chatSentence = chatSentence;
	}

	public string chatSentence {get; private set;}
}

public class SendReleasedForcedEvent : GameStandardEvent {
        
    public SendReleasedForcedEvent()
	{
		
	}
}

public class ShowFeedbackTextEvent : GameStandardEvent {
        
    public ShowFeedbackTextEvent(bool isImmediateWriting)
	{
		this.isImmediateWriting = isImmediateWriting;
	}

	public bool isImmediateWriting {get; private set;}
}

public class UpdateAwayTimeEvent : GameStandardEvent {

	/// <summary>
	/// The total is a whole number of seconds held in an int.
	/// </summary>
	public UpdateAwayTimeEvent(int totalAwaySeconds)
	{
		this.totalAwaySeconds = totalAwaySeconds;
	}

	public int totalAwaySeconds {get; private set;}
}

public class UpdateStayedTimeEvent : GameStandardEvent {

	/// <summary>
	/// The three parts are stored as given and are not normalised, so 90 minutes stays 90 and is
	/// not turned into 1 hour and 30 minutes.
	/// </summary>
	public UpdateStayedTimeEvent(int hours, int minutes, int seconds)
	{
		this.hours = hours;
		this.minutes = minutes;
		this.seconds = seconds;
	}

	public int hours {get; private set;}
	public int minutes {get; private set;}
	public int seconds {get; private set;}
}
