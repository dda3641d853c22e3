/// <summary>
/// Central list of Yarn variable names, each beginning with $ as Yarn Spinner scripts write
/// variables, held as constants so every reference uses one spelling. Seven values end with an
/// underscore, unlike the rest. Several constant names differ from their values; for example,
/// CAT_VARIABLE holds $plate and PHOTO_PUZZLE_SEMI_COMPLETED holds $bypassFotoPuzzle, so callers
/// must use the constant rather than guess the string. Casing also varies between values, such as
/// $PlayerName against $furnaceOn, and each must be kept as written. The fore, back and character
/// animation entries each pair a FLAG_REQUESTED_ constant with a plain one.
/// </summary>
public static class YarnVariable
{
    public const string CHAPTER_TYPE = "$ChapterType";
    public const string CHAPTER_TITLE = "$ChapterTitle_";
    public const string CURRENT_CHAPTER_FILE = "$CurrentChapterFile";
    public const string CURRENT_CHAPTER_START_NODE = "$CurrentChapterStartNode";
    
    public const string TIME_COMEBACK = "$TimeComeback";
    public const string MAX_NODES_TO_OVERRIDE_COMEBACK = "$MaxNodesToOverrideComeback";
    public const string CURRENT_NODES_TO_OVERRIDE_COMEBACK = "$CurrentNodesToOverrideComeback";
    public const string IS_INTERLUDE = "$IsInterlude";
    public const string INTERLUDE_TIME = "$InterludeTime";
    public const string INTERLUDE_DISRUPTION_POSITION_X = "$InterludeDisruptionPositionX";
    public const string INTERLUDE_DISRUPTION_POSITION_Y = "$InterludeDisruptionPositionY";
    public const string INTERLUDE_DISRUPTION_TRANSITION_ID = "$InterludeDisruptionTransitionID";

    //Puzzle 5
    public const string FURNACE_ON = "$furnaceOn";

    public const string PLAYER_NAME = "$PlayerName";
    public const string CHARACTER_STATUS = "$CharacterStatus";
    public const string CHARACTER_WEBCAM_ANIMATION_SET = "$CharacterWebcamAnimationSet";

    public const string CURRENT_MUSIC_NAME = "$CurrentMusicName";

    public const string FLAG_REQUESTED_FORE_ANIMATION = "$FlagRequestedForeAnimation";
    public const string FORE_ANIMATION = "$ForeAnimation";
    public const string FLAG_REQUESTED_BACK_ANIMATION = "$FlagRequestedBackAnimation";
    public const string BACK_ANIMATION = "$BackAnimation";
    public const string BACK_IMAGE = "$BackImage";
    public const string FLAG_REQUESTED_CHAR_ANIMATION = "$FlagRequestedCharAnimation";
    public const string CHAR_ANIMATION = "$CharAnimation";
    public const string FLAG_REQUESTED_CHAR_ANIMATION_SET = "$FlagRequestedCharAnimationSet";
    public const string CHAR_ANIMATION_SET = "$CharAnimationSet";

    public const string CAT_VARIABLE = "$plate";
    public const string USING_DEVICE = "$UsingDevice";
    public const string CAT_AVAILABLE = "$cat";
    public const string TV_SNOW_OFF = "$tvSnowOff";
    public const string TV_KIDNPAPPER_ON = "$tvKidnapperOn";

    public const string FIREFLY_AVAILABLE = "$fireFly";
    public const string BROKEN_PLATES_AVAILABLE = "$brokenPlates";
    public const string MAIN_ROOM_LEFT_DOOR_AVAILABLE = "$mainRoomLeftDoor";
    public const string MAIN_ROOM_RIGHT_DOOR_AVAILABLE = "$mainRoomRightDoor";
    public const string GREENHOUSE_TABLE_FINAL_AVAILABLE = "$greenhouseTableFinal";
    public const string GREENHOUSE_TABLE_AVAILABLE = "$greenhouseTable";

    public const string INTERLUDE_OBJECT_PERSISTENT_ID = "$interludeObjectPersistent_";

    public const string WALL_CRUMBLED = "$wallCrumbled";
    public const string DEVICE_BROKEN = "$deviceBroken";
    public const string FLUORESCENT_LIGHT = "$fluorescentLight";


    public const string DONE_ONCE = "$done_once_";
    public const string SPECIAL_QUESTION = "$SpecialQuestion_";
    public const string SPECIAL_QUESTION_FROM_NODE = "$SpecialQuestionFromNode_";
    public const string SPECIAL_QUESTION_CHOOSEN = "$SpecialQuestionChoosen_";
    public const string SPECIAL_QUESTION_POSITION = "$SpecialQuestionPosition_";

    // Bonding
    public const string BONDING = "$bonding";
    public const string TRUST_LEVEL = "$trustLevelHistory";
    public const string CURRENT_TRUST_LEVEL = "$currentTrustLevelHistory";

    // Poem
    public const string POEM_SENTENCES = "$poemSentences";
    public const string POEM_BLOCKED_CHAPTER = "$poemBlockedChapter";
    public const string IS_GAME_FINISHED = "$isGameFinished";

    //Final
    public const string FINAL_PUNCTUATION = "$finalPunctuation";
    public const string FINAL_TRUSTMASTER = "$finalTrustMaster";
    public const string FINAL_BETTER_TOGETHER = "$finalBetterTogether";
    public const string FINAL_STAYING = "$finalStaying";

    //Xbox
    public const string CAN_SHOW_XBOX_INFO_IN_CHAT = "$CanShowXboxInfoInChat";

    public const string IS_ALTERNATE_PUZZLE_CIRCLES = "$alternatePuzzleCircles";
    public const string PHOTO_PUZZLE_SEMI_COMPLETED = "$bypassFotoPuzzle";

    public const string GAME_COMPLETED = "$gameCompleted";
}
