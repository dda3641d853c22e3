/// <summary>
/// Common base for every game message. It carries no data, so a subclass's type alone identifies
/// the message. Payload-free subclasses such as MusicStoppedEvent are complete as they are.
/// </summary>
public class GameStandardEvent {}
/// <summary>
/// The name is set once in the constructor, and the private setter keeps it fixed after that. No
/// check is made, so a null or empty name reaches listeners unchanged.
/// </summary>
public class MusicStartedEvent : GameStandardEvent {
    public MusicStartedEvent(string musicName) {
        this.musicName = musicName;
    }
    public string musicName { get; private set; }
};
public class MusicStoppedEvent : GameStandardEvent {}
/// <summary>
/// Unlike the other events, every property has a public setter, so the values can change after
/// construction. conexionFailed is false unless passed. The three percentages are stored as given,
/// whether or not it is set.
/// </summary>
public class DBQuestionReturnedEvent : GameStandardEvent {
    /// <summary>
    /// Each percentage_answer_n argument goes into the matching answers_n property, so argument
    /// order decides which answer gets which value. Nothing checks that the three add up to any
    /// total or stay within a range.
    /// </summary>
    public DBQuestionReturnedEvent(string question_id, double percentage_answer_1, double percentage_answer_2, double percentage_answer_3, bool conexionFailed = false) {
        this.question_id = question_id;
        answers_1 = percentage_answer_1;
        answers_2 = percentage_answer_2;
        answers_3 = percentage_answer_3;
        this.conexionFailed = conexionFailed;
    }

    public string question_id { get; set; }
    public double answers_1 { get; set; }
    public double answers_2 { get; set; }
    public double answers_3 { get; set; }
    public bool conexionFailed { get; set; }
};
/// <summary>
/// The amount is stored as passed, with no range check, so zero and negative values reach listeners
/// unchanged.
/// </summary>
public class BondingChangeEvent : GameStandardEvent {
	public BondingChangeEvent(int amount) {
		this.amount = amount;
	}
	public int amount { get; private set; }
};
/// <summary>
/// The chapter name is kept verbatim. This class does not confirm that a chapter with that name
/// exists.
/// </summary>
public class ChangeScriptEvent : GameStandardEvent {
    public ChangeScriptEvent(string newChapter) {
        this.newChapter = newChapter;
    }
    public string newChapter { get; private set; }
};
/// <summary>
/// textSpeed is a plain int with no bounds applied here.
/// </summary>
public class ChangeTextSpeedEvent : GameStandardEvent {

    public ChangeTextSpeedEvent(int textSpeed) {
        this.textSpeed = textSpeed;
    }
    public int textSpeed { get; private set; }
};
public class ClearDataEvent : GameStandardEvent {};
/// <summary>
/// The two flags are independent and any combination can be built, including showDebugText true
/// while isDebug is false.
/// </summary>
public class DebugModeEvent : GameStandardEvent {
    public DebugModeEvent(bool isDebug, bool showDebugText) {
        this.isDebug = isDebug;
        this.showDebugText = showDebugText;
    }
    public bool isDebug { get; private set; }
    public bool showDebugText { get; private set; }
};
/// <summary>
/// A trophy is identified by both values together. The constructor stores them unchecked, and
/// neither has a default.
/// </summary>
public class GiveTrophyEvent : GameStandardEvent {
    public GiveTrophyEvent(string trophyCategoryId, int trophyNumber) {
        this.trophyCategoryId = trophyCategoryId;
        this.trophyNumber = trophyNumber;
    }
    public string trophyCategoryId { get; private set; }
    public int trophyNumber { get; private set; }
};
public class KeyDecisionEvent : GameStandardEvent {}
public class NodeFinishedEvent : GameStandardEvent {}
/// <summary>
/// This event uses questionID, while DBQuestionReturnedEvent spells its id property question_id.
/// Code that reads both must use each class's own name.
/// </summary>
public class SpecialQuestionEvent : GameStandardEvent {
    public SpecialQuestionEvent(string questionID, int answerID) {
        this.questionID = questionID;
        this.answerID = answerID;
    }
    public string questionID { get; private set; }
    public int answerID { get; private set; }
};
public class TimeOverEvent : GameStandardEvent {}
/// <summary>
/// The type name writes Lastsession with a lower-case s while the property writes LastSession, so
/// references to the type must use its exact spelling. The int value is stored unchanged.
/// </summary>
public class TimeSinceLastsessionEvent : GameStandardEvent {
    public TimeSinceLastsessionEvent(int timeSinceLastSession) {
        this.timeSinceLastSession = timeSinceLastSession;
    }
    public int timeSinceLastSession { get; private set; }
};
/// <summary>
/// Same shape as BondingChangeEvent. Only the type tells the two apart.
/// </summary>
public class TrustChangeEvent : GameStandardEvent {
    public TrustChangeEvent(int amount) {
        this.amount = amount;
    }
    public int amount { get; private set; }
};
/// <summary>
/// roomID is an int kept as passed, with no range check.
/// </summary>
public class UnlockRoomEvent : GameStandardEvent {
    public UnlockRoomEvent(int roomID) {
        this.roomID = roomID;
    }
    public int roomID { get; private set; }
};
/// <summary>
/// Carries no data, like its stopping counterpart on the next line. Only the two types tell a start
/// from a stop.
/// </summary>
public class CharacterStartedMovingEvent : GameStandardEvent {};
public class CharacterStoppedMovingEvent : GameStandardEvent {};
/// <summary>
/// Wraps a single id from its nested EventID enum and nothing else.
/// </summary>
public class InterludeAnimationEvent : GameStandardEvent {
    /// <summary>
    /// Append new values at the end. Unity serializes enum fields by their integer value, so
    /// inserting or reordering shifts every stored entry after that point. For example, FINISHED is
    /// 0 and CHECK_END_POSITION is 1.
    /// </summary>
    public enum EventID {
        FINISHED,
        CHECK_END_POSITION,
        FINISHED_SAVE_END_POSITION,
        SAVE_END_POSITION,
        FINISHED_AND_FORCE_END_POSITION,
        BOOK_TABLE_OVER_CHARACTER,
        BOOK_TABLE_UNDER_CHARACTER,
        CHANGE_FIREFLY_SPOT_TO_BATHROOM,
        CHANGE_FIREFLY_SPOT_TO_OFFICE,
        LOCUST_EMERGING,
        MOVE_FIREFLY_TO_ATTIC,
        MOVE_FIREFLY_TO_ATTIC_FROM_OFFICE,
        MOVE_FIREFLY_TO_WALL_FROM_ATTIC,
        FAKE_GUN_SUICIDE,
        TV_ON,
        TV_KIDNAPPER,
        CHANGE_FIREFLY_SPOT_TO_GARBAGE,
        TV_PUZZLE,
        DEATH_ARCADE_START_ARCADE_LOOP,
        DEATH_ARCADE_FINISH_ARCADE_LOOP,
        DEATH_FIRE_STATUES_START_FIRE_LOOP,
        DEATH_FOUNTAIN_CHORRO_LEFT,
        DEATH_FOUNTAIN_CHORRO_CENTER,
        DEATH_FOUNTAIN_CHORRO_RIGHT,
        MIRROR_REFLEX_START,
        OFFICE_CURTAINS_START,
        OFFICE_CURTAINS_END,
        OPEN_TUNNEL_HATCH,
        PREPARE_TO_FALL,
        FINISH_LEAVE_GREENHOUSE_WINDOW,
        ANIMATE_TV_ON,
        FIREFLY_GO_TO_FOREGROUND,
        FIREFLY_GO_TO_BACKGROUND,
        /// <summary>
        /// Counting from FINISHED at 0, IA_RoomScriptedSceneEnds is 33 and ABYSS_SHOW, the last
        /// entry, is 36. The mixed-case names sit among upper-case ones, and their casing has no
        /// effect on the values.
        /// </summary>
        IA_RoomScriptedSceneEnds,
        IA_SetJoaoStartIdle,
        STOP_GIOCONDO_WALK,
        ABYSS_SHOW,
    };

    /// <summary>
    /// The id is fixed after construction by the private setter.
    /// </summary>
    public InterludeAnimationEvent(EventID eventID) {
        this.eventID = eventID;
    }
    public EventID eventID { get; private set; }
};
public class InterludeCameraEvent : GameStandardEvent {
    /// <summary>
    /// The same ordering rule applies to these ids and to every EventID enum below.
    /// </summary>
    public enum EventID {
        /// <summary>
        /// RS_INTERLUDE_2_EVENT_1 is 0 and RS_WalkPath, the last entry, is 39. GARBAGE_DEATH, at
        /// 17, has no RS_ prefix. The prefixes are only part of the names and carry no meaning to
        /// the compiler.
        /// </summary>
        RS_INTERLUDE_2_EVENT_1,
        RS_OFFICE_ENTERED,
        RS_CROSSED_FIREPLACE,
        RS_FINISH_CROSSED_FIREPLACE,
        RS_STAIRS_WALK_UP,
        RS_ATTIC_FIND_LANTERN,
        RS_MOON_CONTEMPLATING,
        RS_ABYSS_FALLING,
        RS_ROOFTOP_TO_WALL,
        RS_WALL_TO_KITCHEN,
        RS_LEAVE_TUNNEL_ENTER_GREEHOUSE,
        RS_START_TOBOGGAN,
        RS_END_TOBOGGAN,
        RS_GOTO_LEFT_KITCHEN,
        RS_GOTO_RIGHT_KITCHEN,
        RS_DUNES_DEATH_1,
        RS_DUNES_DEATH_2,
        GARBAGE_DEATH,
        RS_END_TOBOGGAN_TO_MIRRORS,
        RS_EXIT_DUNES_ENTER_GYM,
        RS_EXIT_FOUNTAIN_ENTER_PRAYER,
        RS_FINISH_ENTER_LEFT_HALL_DOOR,
        RS_FINISH_ENTER_DUNES,
        RS_FINISH_ENTER_RIGHT_HALL_DOOR,
        RS_FINISH_ENTER_FOUNTAIN,
        RS_SLIDE_TO_MIRRORS_START,
        RS_EXIT_LIVINGROOM,
        RS_ENTER_GREENHOUSE_FROM_RIGHT,
        RS_EnteringStairs,
        RS_DoFollowCharacter,
        RS_EnterGreenhouse_AfterSeeingAnubis,
        RS_EnterGreenhouse_SmallThanks,
        RS_GreenhouseTargetPlant,
        RS_EnterFluorescentLights,
        RS_FindDesktopAgain,
        RS_ExitGymEnterDunes,
        RS_ExitPrayerRoomEnterCorridor,
        RS_ReachingMirrors,
        RS_EnterLivingRoom,
        RS_WalkPath,
    };

    public InterludeCameraEvent(EventID eventID) {
        this.eventID = eventID;
    }
    public EventID eventID { get; private set; }
};
/// <summary>
/// Reuses InterludeAnimationEvent.EventID. The separate type lets listeners tell cat animations
/// apart from InterludeAnimationEvent by type alone.
/// </summary>
public class InterludeCatAnimationEvent : GameStandardEvent {
    /// <summary>
    /// Callers pass an InterludeAnimationEvent.EventID here, so adding a value to that enum also
    /// widens the set of ids this event can carry.
    /// </summary>
    public InterludeCatAnimationEvent(InterludeAnimationEvent.EventID eventID) {
        this.eventID = eventID;
    }
    public InterludeAnimationEvent.EventID eventID { get; private set; }
};
public class InterludeCatScriptedEvent : GameStandardEvent {
    /// <summary>
    /// RUN_AWAY is 0 and RUN_CENTER is 5.
    /// </summary>
    public enum EventID {
        RUN_AWAY,
        RUN_AWAY_FROM_BOOK_THROW,
        RUN_AWAY_FROM_WALL_CRUMBLING,
        RUN_RIGHT,
        RUN_LEFT,
        RUN_CENTER,
    };

    public InterludeCatScriptedEvent(EventID eventID) {
        this.eventID = eventID;
    }
    public EventID eventID { get; private set; }
};
public class InterludeCharacterPositionEvent : GameStandardEvent {
    /// <summary>
    /// The enum is named CharacterPositionEventID rather than EventID, so code outside the class
    /// writes InterludeCharacterPositionEvent.CharacterPositionEventID.
    /// </summary>
    public enum CharacterPositionEventID {
        ATTIC_FINISH_ENTERS,
        ABYSS_FINISH_FIRST_ANIMATION
    };

    public InterludeCharacterPositionEvent(CharacterPositionEventID eventID) {
        this.eventID = eventID;
    }
    public CharacterPositionEventID eventID { get; private set; }
};
/// <summary>
/// Uses InterludeDeathElementEventID, a different id set from InterludeElementsEvent.
/// shouldEnableDisable is stored as passed.
/// </summary>
public class InterludeDeathElementsEvent : GameStandardEvent {    
    /// <summary>
    /// InterludeDeathElementEventID is referenced without qualification, so, unlike the nested
    /// EventID enums, it is not declared inside any event class here.
    /// </summary>
    public InterludeDeathElementsEvent(InterludeDeathElementEventID eventID, bool shouldEnableDisable) {
        this.eventID = eventID;
        this.shouldEnableDisable = shouldEnableDisable;
    }
    public InterludeDeathElementEventID eventID { get; private set; }
    public bool shouldEnableDisable { get; private set; }
};
public class InterludeElementsEvent : GameStandardEvent {
    public InterludeElementsEvent(InterludeElementEventID eventID, bool shouldEnableDisable) {
        this.eventID = eventID;
        this.shouldEnableDisable = shouldEnableDisable;
    }
    public InterludeElementEventID eventID { get; private set; }
    public bool shouldEnableDisable { get; private set; }
};
public class InterludeLightsEvent : GameStandardEvent {
    /// <summary>
    /// COMPUTER_DISCONNECT is 0 and TURN_OFF_STAIR_LIGHT, the last entry, is 10.
    /// </summary>
    public enum EventID {
        COMPUTER_DISCONNECT,
        COMPUTER_MALFUNCTION,
        BATHROOM_ON,
        FIST_HIT_MONITOR,
        MONITOR_RESTORED,
        OFFICE_ON,
        ENTERS_FIREPLACE,
        LIVINGROOM_TV_OFF,
        LIVINGROOM_TV_ON_SNOW,
        WALKING_STAIRS_UP_TO_ATTIC,
        TURN_OFF_STAIR_LIGHT
    };

    public InterludeLightsEvent(EventID eventID) {
        this.eventID = eventID;
    }
    public EventID eventID { get; private set; }
};
public class InterludeMovementEvent : GameStandardEvent {
    public enum EventID {
        RESUME_MOVEMENT_TO_TARGET,
        STOP_SPEED,
        /// <summary>
        /// The 30 is only part of the name. The event carries no speed number, just this id, whose
        /// value is 2.
        /// </summary>
        SPEED_TO_30
    };

    public InterludeMovementEvent(EventID eventID) {
        this.eventID = eventID;
    }
    public EventID eventID { get; private set; }
};
/// <summary>
/// Shares InterludeElementEventID with InterludeElementsEvent. Only the event type distinguishes
/// the two.
/// </summary>
public class InterludePersistentElementsEvent : GameStandardEvent {
    public InterludePersistentElementsEvent(InterludeElementEventID eventID, bool shouldEnableDisable) {
        this.eventID = eventID;
        this.shouldEnableDisable = shouldEnableDisable;
    }
    public InterludeElementEventID eventID { get; private set; }
    public bool shouldEnableDisable { get; private set; }
};
/// <summary>
/// Has only one id so far, but callers still pass it explicitly.
/// </summary>
public class InterludeShakeEvent : GameStandardEvent {
    /// <summary>
    /// STRONG_SHAKE, the only value, is 0, which is also default(EventID). An uninitialized field
    /// of this enum type therefore already reads as STRONG_SHAKE.
    /// </summary>
    public enum EventID {
        STRONG_SHAKE
    };

    public InterludeShakeEvent(EventID eventID) {
        this.eventID = eventID;
    }
    public EventID eventID { get; private set; }
};
/// <summary>
/// Both true and false are carried as given, so the event type alone does not mean a scare. The
/// flag must be read.
/// </summary>
public class ScareCatIfNearEvent : GameStandardEvent {
    public ScareCatIfNearEvent(bool shouldScare) {
        this.shouldScare = shouldScare;
    }
    public bool shouldScare { get; private set; }
};
/// <summary>
/// Unlike the interlude events, this one names its scene with a string, so the id is not checked
/// against any enum.
/// </summary>
public class ScriptedRoomSceneStartsEvent : GameStandardEvent {
    public ScriptedRoomSceneStartsEvent(string scriptedRoomSceneID) {
        this.scriptedRoomSceneID = scriptedRoomSceneID;
    }
    public string scriptedRoomSceneID { get; private set; }
};
/// <summary>
/// The command text is carried as one unparsed string. This class does no splitting or trimming.
/// </summary>
public class YarnCommandEvent : GameStandardEvent {
    public YarnCommandEvent(string command) {
        this.command = command;
    }
    public string command { get; private set; }
};
/// <summary>
/// itemID is stored unchanged, with no check that such an item exists.
/// </summary>
public class GiveItemSilentEvent : GameStandardEvent {
    public GiveItemSilentEvent(string itemID) {
        this.itemID = itemID;
    }
    public string itemID { get; private set; }
};
/// <summary>
/// currentLanguage is stored as a plain string, with no format check.
/// </summary>
public class ActivateLanguageItemEvent : GameStandardEvent {
    public ActivateLanguageItemEvent(string currentLanguage) {
        this.currentLanguage = currentLanguage;
    }
    public string currentLanguage { get; private set; }
};
/// <summary>
/// The property is named type, and inside the constructor the this. prefix is what separates it
/// from the parameter of the same name.
/// </summary>
public class BrickInteractionEvent : GameStandardEvent {
    public BrickInteractionEvent(BrickInteractionType type) {
        this.type = type;
    }
    public BrickInteractionType type { get; private set; }
};
public class RotatorEvent : GameStandardEvent {
    /// <summary>
    /// All five values are stored verbatim. The angles are not clamped or wrapped, and
    /// screwDirection can be any int, not only a sign.
    /// </summary>
    public RotatorEvent(ROTATOR_ID senderID, int anglePart, float angleDestination, float angleVariation, int screwDirection) {
        this.senderID = senderID;
        this.anglePart = anglePart;
        this.angleDestination = angleDestination;
        this.angleVariation = angleVariation;
        this.screwDirection = screwDirection;
    }
    public ROTATOR_ID senderID { get; private set; }
    public int anglePart { get; private set; }
    public float angleDestination { get; private set; }
    public float angleVariation { get; private set; }
    public int screwDirection { get; private set; }
};
/// <summary>
/// Carries only the sender, using the same ROTATOR_ID type as RotatorEvent, so the two can be
/// paired by that value.
/// </summary>
public class RotatorStoppedEvent : GameStandardEvent {
    public RotatorStoppedEvent(ROTATOR_ID senderID) {
        this.senderID = senderID;
    }
    public ROTATOR_ID senderID { get; private set; }
};
