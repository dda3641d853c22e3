/*
 * Shows the dialogue chat as a scrolling list of sentence cells and drives how each new line
 * appears there. Event handlers receive character, hacker, item, player and chapter lines and
 * strip their script prefixes. They save most lines with a marker and an ID, then pass the text to
 * one coroutine. That coroutine measures the line's height, appends it to sentenceList and resizes
 * the scroll list. It scrolls the list and, for non-player lines, plays a randomized typing
 * sequence with key sounds and spinner pause and resume events before announcing the end of
 * writing. Character lines can get one word deliberately misspelled, and the corrected word is
 * sent afterwards as a follow-up line starting with "*".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using DG.Tweening;

public class UserInterfaceController : MonoBehaviour {

	// Hacker message marker
	public static string PLAYER_SENTENCE_MARKER = ">>";
	public static string HACKER_SENTENCE_MARKER = "<<";
	public static string CHAPTER_SENTENCE_MARKER = "**";
	public static string ITEM_SENTENCE_MARKER = "++";

	/// <summary>
	/// Every sentence marker above is two characters long, so this length covers each of them.
	/// </summary>
	public static int SPECIAL_SENTENCE_MARKER_LENGTH = 2;
	/// <summary>
	/// Prefixes that arrive at the start of incoming script text. They are stripped before display,
	/// using the matching lengths declared further down.
	/// </summary>
	private static string HACKER_YARN_MARKER = "HACKER>";
	private static string ITEM_YARN_MARKER = "ITEM>";
	/// <summary>
	/// Joins the saved sentence text to its sentence ID, as in "&lt;&lt;hello###id".
	/// </summary>
	public static string ID_SEPARATOR = "###";
	/// <summary>
	/// Vertical scroll speed above which StopScrolling halts the list's movement.
	/// </summary>
	public float K_SCROLL_VELOCITY_THRESHOLD = 60.0f;
	public Sprite characterBubble;
	public Sprite playerBubble;
	public Sprite hackerBubble;
	public Sprite itemBubble;
	public GameObject sentenceTemplate;
	public GameObject ChatScrollAnchor_GO;
	public BondingController bondingController;
	public SaveDisconnectPrompt saveDisconnectPrompt;

	public GameObject bondingLiquids;

	/// <summary>
	/// Typing timings read from TimingValues by SetChatSpeedValues. They are set before each
	/// non-bypassed, non-player sentence is typed.
	/// </summary>
	private float current_K_CHARACTER_DELAY;
	private float current_K_MAX_DELAY;
	private float current_K_FIXED_SPINNER_DELAY;
	private float current_K_READING_TIME_FACTOR;

	/// <summary>
	/// Scroll height of a one-line sentence, plus the extra height for each further line. Awake may
	/// replace both values for some languages and for phones.
	/// </summary>
	private float K_SENTENCE_HEIGHT_ONELINE = 12.5f;
	private float K_SENTENCE_HEIGHT_DELTA = 7.0f;
	/// <summary>
	/// Scroll duration for a one-line sentence, plus the extra duration for each further line. With
	/// 3 lines this gives 0.25 + 2 × 0.05 = 0.35 s.
	/// </summary>
	private float K_SCROLL_TIME_ONELINE = 0.25f;
	private float K_SCROLL_TIME_DELTA = 0.05f;
	/// <summary>
	/// Used two ways: as the 10% chance that a typing sequence pauses for an idle animation, and as
	/// extra random wait added on the device.
	/// </summary>
	private const float RANDOM_ANIMATE_PAUSE = 0.1f;
	
	private float K_KEY_SOUND_DELAY = 0.025f;

	/// <summary>
	/// Limits for the misspelling pass: a word needs at least 4 letters, and the sentence needs
	/// more than 3 space-separated words.
	/// </summary>
	private float K_PERCENT_OF_MISSMATCHED_WORD = 0.01f;
	private int K_MIN_WORD_LENGHT_FOR_MISSMATCHED_WORD = 4;
	private int K_MIN_WORDS_IN_SENTENCE_LENGHT_FOR_MISSMATCHED_WORD = 3;
	public float keyVolume = 0.5f;

	/// <summary>
	/// The running typing coroutine, kept so OnFastForwardEvent can stop it.
	/// </summary>
	private Coroutine addSentenceCoroutine;
	
	public static UserInterfaceController instance;

	/// <summary>
	/// These match the lengths of "HACKER&gt;" (7) and "ITEM&gt;" (5).
	/// </summary>
	private int HACKER_YARN_MARKER_LENGTH  = 7;
	private int ITEM_YARN_MARKER_LENGTH = 5;
	[HideInInspector]
	public List<Sentence> sentenceList;
	public LoopScrollRect scrollRect;
	//! Character look up/down animation
	public CharacterAnimationSelector characterAnimation;
	public Button inventoryButton;
	/// <summary>
	/// Tween state for ScrollDown. currentAnchorPosition is driven by DOTween, and
	/// initialAnchorPosition holds the previous frame's value so each update applies only the
	/// difference.
	/// </summary>
	private Vector2 currentAnchorPosition;
	private Vector2 targetAnchorPosition;
	private Vector2 initialAnchorPosition;

	//Para corregir un bug del feedback
	private bool optionSent = false;
	private int currentOption;
	private FeedbackReleasedEvent lastFeedbackReleasedEvent;
	private string lastPlayerSentence;
	
	private float chatMaskHeight;
	
	/// <summary>
	/// False while a ScrollDown tween runs. Another ScrollDown call during that time is ignored,
	/// not queued.
	/// </summary>
	private bool isScrollEnabled = true;
	
	private float lastChatPosition;

	[HideInInspector]
	public int addedCellIndex = -1;

	[HideInInspector]
	public int lastAddedSentenceSize = 1;
	
	/// <summary>
	/// Set when the character sentence being typed has a swapped word. wordCorrected then holds the
	/// correct word to send afterwards as "*word".
	/// </summary>
	private bool hasErrorInSentence = false;
	private string wordCorrected;
	
	private QuinnMisspellingController quinnMisspellingController;
	
	private string currentSentenceID;
	
	void Awake(){
		// Keeps one instance across scene loads. A second copy destroys itself and returns before
		// registering any listeners.
		if (FindObjectsOfType(typeof(UserInterfaceController)).Length > 1 && instance != null)
		{
			if(instance != this){ Destroy(gameObject);}
			return;
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		// Starts with an empty chat. chatMaskHeight and lastChatPosition take the anchor rect's y
		// and the content's current y as their starting values.
		this.scrollRect.totalCount = 0;
		this.hasErrorInSentence = false;
		this.sentenceList = new List<Sentence>();
		this.chatMaskHeight = ChatScrollAnchor_GO.GetComponent<RectTransform>().rect.y;
		this.lastChatPosition = scrollRect.content.anchoredPosition.y;
		this.quinnMisspellingController = GetComponent<QuinnMisspellingController>();


		if(EventManager.Instance != null)
		{
			EventManager.Instance.AddListener<SentenceShowEvent>(OnSentenceShowEvent);
			EventManager.Instance.AddListener<FeedbackReleasedEvent>(OnFeedbackReleased);
			EventManager.Instance.AddListener<SendReleasedEvent> (OnSendReleased);
			EventManager.Instance.AddListener<SendInputNameReleasedEvent> (OnSendInputNameReleased);
			EventManager.Instance.AddListener<FeedbackShowEvent>(OnFeedbackShow);
			EventManager.Instance.AddListener<AnswerShownEvent>(OnAnswerShownEvent);
			EventManager.Instance.AddListener<SentenceAddSilentlyEvent>(OnSentenceAddSilentlyEvent);
			EventManager.Instance.AddListener<SentenceUserAddSilentlyEvent>(OnSentenceUserAddSilentlyEvent);
			EventManager.Instance.AddListener<FastForwardEvent>(OnFastForwardEvent);
			EventManager.Instance.AddListener<SceneEvent>(OnSceneEvent);
		}

		// Replaces the line height and per-line delta used for scroll distances. Japanese, Chinese
		// and Russian read them from the language's phone or standard font configuration. Other
		// languages change them only on phones and otherwise keep the field defaults.
		switch (I2.Loc.LocalizationManager.CurrentLanguageCode)
		{
			case "ja":
			{
				if (DeviceDetector.deviceType == DeviceType.Phone)
				{
					K_SENTENCE_HEIGHT_ONELINE = LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.SENTENCE_HEIGHT_ONELINE;
					K_SENTENCE_HEIGHT_DELTA = LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.SENTENCE_HEIGHT_DELTA;
				}
				else
				{
					
					K_SENTENCE_HEIGHT_ONELINE = LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.SENTENCE_HEIGHT_ONELINE;
					K_SENTENCE_HEIGHT_DELTA = LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.SENTENCE_HEIGHT_DELTA; 
				}

				break;
			}
			case "zh":
			case "zh-tw":
			{
				if (DeviceDetector.deviceType == DeviceType.Phone)
				{
					K_SENTENCE_HEIGHT_ONELINE = LocalizationController.instance.chineseFontGroupConfiguration.phoneFont.SENTENCE_HEIGHT_ONELINE;
					K_SENTENCE_HEIGHT_DELTA = LocalizationController.instance.chineseFontGroupConfiguration.phoneFont.SENTENCE_HEIGHT_DELTA;
				}
				else
				{
					
					K_SENTENCE_HEIGHT_ONELINE = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.SENTENCE_HEIGHT_ONELINE;
					K_SENTENCE_HEIGHT_DELTA = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.SENTENCE_HEIGHT_DELTA; 
				}

				break;
			}
			case "ru":
			{
				if (DeviceDetector.deviceType == DeviceType.Phone)
				{
					K_SENTENCE_HEIGHT_ONELINE = LocalizationController.instance.russianFontGroupConfiguration.phoneFont.SENTENCE_HEIGHT_ONELINE;
					K_SENTENCE_HEIGHT_DELTA = LocalizationController.instance.russianFontGroupConfiguration.phoneFont.SENTENCE_HEIGHT_DELTA;
				}
				else
				{
					
					K_SENTENCE_HEIGHT_ONELINE = LocalizationController.instance.russianFontGroupConfiguration.standardFont.SENTENCE_HEIGHT_ONELINE;
					K_SENTENCE_HEIGHT_DELTA = LocalizationController.instance.russianFontGroupConfiguration.standardFont.SENTENCE_HEIGHT_DELTA; 
				}

				break;
			}
			default:
			{
				if (DeviceDetector.deviceType == DeviceType.Phone)
				{
					K_SENTENCE_HEIGHT_ONELINE = DeviceDetector.K_PHONE_SENTENCE_HEIGHT_ONELINE;
					K_SENTENCE_HEIGHT_DELTA = DeviceDetector.K_PHONE_SENTENCE_HEIGHT_DELTA;
				}
				break;
			}
		}
	}

	void Start()
	{
		// Reading stored values has to wait for the variable storage to load, so it runs as a
		// coroutine that polls once per frame.
		if(FlowController.instance.variableStorage != null)
		{
			StartCoroutine(TryGetStoredValues());
		}
	}

	IEnumerator TryGetStoredValues()
	{
		while(!FlowController.instance.variableStorage.variablesReady)
		{
			yield return null;
		}
		// No stored "$bondingOpened" value means the bonding feature has not been opened yet. In
		// that case the liquids image keeps fading its alpha to 0 and back, every 0.5 s, without
		// end. Otherwise the liquids object is hidden.
		if(FlowController.instance.variableStorage.GetGlobalValue("$bondingOpened").stringValue == null)
        {
            bondingLiquids.GetComponent<Image>().DOFade(0f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
		else
		{
			bondingLiquids.SetActive(false);
		}
		yield return null;
	}

	void OnSceneEvent(SceneEvent e){
		// Entering the split-screen main scene forces the bonding panel and the save/disconnect
		// prompt closed.
		if(e.type == (int)SceneEvent.SceneEventType.SCENE_CHANGE){
			if(e.id == (int)SceneEvent.SceneType.SPLITSCREEN_MAIN_SCENE){
				bondingController.ForceHideBonding();
				saveDisconnectPrompt.HidePrompt();
			}
		}
	}

	void OnEnable(){
		// Nothing is being typed when the object is re-enabled, so the index is reset.
		addedCellIndex = -1;
	}

	void OnDestroy(){
		if(EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<SentenceShowEvent>(OnSentenceShowEvent);
			EventManager.Instance.RemoveListener<FeedbackReleasedEvent>(OnFeedbackReleased);
			EventManager.Instance.RemoveListener<SendReleasedEvent> (OnSendReleased);
			EventManager.Instance.RemoveListener<SendInputNameReleasedEvent> (OnSendInputNameReleased);
			EventManager.Instance.RemoveListener<FeedbackShowEvent>(OnFeedbackShow);
			EventManager.Instance.RemoveListener<AnswerShownEvent>(OnAnswerShownEvent);
			EventManager.Instance.RemoveListener<SentenceAddSilentlyEvent>(OnSentenceAddSilentlyEvent);
			EventManager.Instance.RemoveListener<FastForwardEvent>(OnFastForwardEvent);
			EventManager.Instance.RemoveListener<SceneEvent>(OnSceneEvent);
			EventManager.Instance.RemoveListener<SentenceUserAddSilentlyEvent>(OnSentenceUserAddSilentlyEvent);
		}
	}

	/// <summary>
	/// Must run after the new sentence is added to sentenceList. With 5 cells already shown,
	/// addedCellIndex becomes 5, the index of the new cell, and totalCount becomes 6. Bypassed
	/// (silent) adds leave addedCellIndex unchanged.
	/// </summary>
	public void UpdateSentenceListLength(bool bypassSpinnerAndStore=false) {
		//Cuando el totalcount aumenta = si ya hemos visto la frase deberíamos refilear y pasar por el método OnFinish
		if(!bypassSpinnerAndStore) {
			addedCellIndex = scrollRect.totalCount;  //La nueva sentencia se está mostrando en este momento
		}
		scrollRect.totalCount = sentenceList.Count;
	}

	/// <summary>
	/// Starts a new typing coroutine and overwrites the stored handle. Fast-forward can then stop
	/// only the most recent one.
	/// </summary>
	private void AddSentenceToChat(string sentence, int sentenceOwner, bool bypassSpinnerAndStore=false) {
		addSentenceCoroutine = StartCoroutine(AddSentenceToChatCoroutine(sentence, sentenceOwner, bypassSpinnerAndStore));
	}

	IEnumerator AddSentenceToChatCoroutine(string sentence, int sentenceOwner, bool bypassSpinnerAndStore=false){

		// Only the text is kept here. StoreLastSentenceInChat saves it later with the player
		// marker.
		if(sentenceOwner == Sentence.K_PLAYER_SENTENCE) {
			lastPlayerSentence = sentence;
		}

		//Obtain how many lines has our sentence obtained the component
		Text templateText = sentenceTemplate.GetComponentInChildren<Text>();

		// Item sentences are measured with a different right margin. It is -17 by default, -21 on
		// phones or in Japanese, and -35 for Japanese on phones. The template's offsetMax stays at
		// this value after the call.
		if(sentenceOwner == Sentence.K_ITEM_SENTENCE)
		{
			RectTransform currentRect = templateText.gameObject.GetComponent<RectTransform>();

			float marginRight = -17f;

			print("Entramos como ITEM SENTENCE");

			if(I2.Loc.LocalizationManager.CurrentLanguageCode == "ja")
			{
				marginRight = -21f;


				if (DeviceDetector.deviceType == DeviceType.Phone)
				{
					marginRight = -35f;
					print("Entramos en JA");
				}
			}
			else
			{
				if (DeviceDetector.deviceType == DeviceType.Phone)
				{
					marginRight = -21f;
				}
			}

			currentRect.offsetMax = new Vector2(marginRight, currentRect.offsetMax.y);


		}

		// The shared template measures the sentence. Its text generator is filled at the
		// template's width so the wrapped line count can be read into lastAddedSentenceSize.
		templateText.text = sentence;
		TextGenerationSettings tempSettings = templateText.GetGenerationSettings(new Vector2(templateText.rectTransform.rect.width, templateText.rectTransform.rect.height));
	    templateText.cachedTextGenerator.GetPreferredHeight(templateText.text, tempSettings);

		lastAddedSentenceSize = templateText.cachedTextGenerator.lines.Count;

		// Looks for the cell of the last sentence already in the list. If it exists, that sentence
		// is currently built in the view, so the cells are refilled and the list is animated by
		// the new sentence's height.
		string prevSentenceID = "Cell " + (sentenceList.Count - 1);
		Transform prevSentenceTransform = scrollRect.content.transform.Find(prevSentenceID);
		if(prevSentenceTransform != null) {
			scrollRect.RefillCells(2);
		}

		sentenceList.Add(new Sentence(sentence, sentenceOwner, currentSentenceID));

		// With the field defaults, a 3-line sentence scrolls 12.5 + 2 × 7 = 26.5 units over 0.35
		// s.
		float currentScrollTime = K_SCROLL_TIME_ONELINE + ((lastAddedSentenceSize-1) * K_SCROLL_TIME_DELTA);
		float anchoredDelta = K_SENTENCE_HEIGHT_ONELINE + ((lastAddedSentenceSize-1) * K_SENTENCE_HEIGHT_DELTA);
		lastChatPosition -= anchoredDelta;
		
		UpdateSentenceListLength(bypassSpinnerAndStore);

		//SI YA EXISTE LA FRASE ANTERIOR ANIMAMOS EL CHAT, SI NO NO VEMOS NI CORREMOS NADA
		if(sentenceOwner == Sentence.K_PLAYER_SENTENCE) {
			if(prevSentenceTransform != null) {
				ScrollDown((anchoredDelta - scrollRect.content.anchoredPosition.y), currentScrollTime);
			} else {
				ScrollToBottomContent(currentScrollTime);
			}
		} else if(prevSentenceTransform != null) {
			ScrollDown((anchoredDelta - scrollRect.content.anchoredPosition.y), currentScrollTime);
		}
		// Silent adds skip all typing and signal the end of writing at once.
		if(bypassSpinnerAndStore) {
			EventManager.Instance.QueueEvent(new ScreenWritingEndEvent());
		} else {

			SetChatSpeedValues();

			// Player lines appear immediately, with no typing delay.
			if (sentenceOwner == Sentence.K_PLAYER_SENTENCE) {
				EventManager.Instance.QueueEvent(new SentenceShowFinalEvent(addedCellIndex));
				EventManager.Instance.QueueEvent(new ScreenWritingEndEvent());
			} else {
				
				bool pausedSpinner = false;

				//Get the total length of the sentence
				bool isDevice = FlowController.instance.variableStorage.GetValue ("$UsingDevice").AsBool;
				// Typing time is the length multiplied by the character delay, clamped to the
				// maximum delay. For example, with a 0.05 s delay and a 2 s maximum, a
				// 60-character line gives 3 s, which is clamped to 2 s.
				int sentenceLength = sentence.Length;
				float timeToShow = sentenceLength * current_K_CHARACTER_DELAY;
				timeToShow = Mathf.Clamp (timeToShow, 0, current_K_MAX_DELAY);
				float soundDelta = K_KEY_SOUND_DELAY;
				float currentTime = 0;
				int currentKeySound = -1;
				// Random wait ranges between key sounds. On the device the extra range grows by
				// 0.1 and the spacebar base by 0.05, which makes typing there slower.
				float waitBaseDelay = 0.35f;
				float extraWaitBaseDelay = 0.15f;
				float spacebarWaitBaseDelay = 0.05f;
				if (isDevice) {
					extraWaitBaseDelay += RANDOM_ANIMATE_PAUSE;
					spacebarWaitBaseDelay += 0.05f;
				}
				float totalTime = 0.0f;
				float timeToPauseAndAnimate = 0.0f;
				// In about 10% of lines, typing pauses once at a random time between 0.3 s and
				// timeToShow to play an idle webcam animation.
				bool animateWithPause = Random.value < RANDOM_ANIMATE_PAUSE;
				if (animateWithPause) {
					timeToPauseAndAnimate = Random.Range (0.3f, timeToShow);
				}
				//play a sound for each letter
				while (currentTime < timeToShow) {
					// The animation runs only for the "Base" and "Scared" animation sets. The loop
					// waits frame by frame until the synchronized animation ends, then returns to
					// "Writing". With any other set, only the spinner pause and resume events
					// fire, on each iteration past the pause time.
					if (animateWithPause && currentTime >= timeToPauseAndAnimate) {
						pausedSpinner = true;
						EventManager.Instance.TriggerEvent (new ChangeSpinnerEvent ("PAUSE", addedCellIndex));
						string currentAnimationSet = FlowController.instance.variableStorage.GetValue ("$CharacterWebcamAnimationSet").AsString;
						if (currentAnimationSet == "Base" || currentAnimationSet == "Scared") {
							string animation = OrganicWebcamAnimations.instance.ChooseAnimation ();
							FlowController.instance.characterAnimator.PlayAnimation (animation, false, false);
							while (FlowController.instance.characterAnimator.synchronizedAnimationOngoing) {
								yield return null;
							}
							animateWithPause = false;
							FlowController.instance.characterAnimator.PlayAnimation ("Writing", false, false);
						}
						pausedSpinner = false;
						EventManager.Instance.TriggerEvent (new ChangeSpinnerEvent ("RESUME", addedCellIndex));
					}
					// Values 12 to 15 play a spacebar sound with a longer base wait. A value of 11
					// is mapped to 10, and other values play "key_<value>". The device uses a
					// single quieter key sound instead.
					int rnd = Utils.RandomRangeExcept (1, 16, currentKeySound);
					float baseDelay = 0.0f;
					if (pausedSpinner) {
						pausedSpinner = false;
						EventManager.Instance.TriggerEvent (new ChangeSpinnerEvent ("RESUME", addedCellIndex));
					}
					if (rnd >= 12 && rnd <= 15) {
						baseDelay = spacebarWaitBaseDelay;
						if (isDevice) {
							GeneralAudioHolder.instance.PlayEffect("device_key_spacebar", keyVolume, false, 0.9f);
						} else {
							GeneralAudioHolder.instance.PlayEffect ("key_spacebar", keyVolume, false);
						}
					} else {
						if (rnd == 11) {
							rnd = 10;
						}
						if (isDevice) {
							GeneralAudioHolder.instance.PlayEffect("device_key_1", keyVolume * 0.25f, false, 0.9f);
						} else {
							GeneralAudioHolder.instance.PlayEffect("key_" + rnd, keyVolume, false);
						}
					}
					currentKeySound = rnd;
					// Each wait is K_KEY_SOUND_DELAY plus a random value within the base range. A
					// normal key waits 0.025 to 0.175 s, and a spacebar 0.075 to 0.225 s off the
					// device. The accumulated waits advance currentTime toward timeToShow.
					soundDelta = K_KEY_SOUND_DELAY + Random.Range (baseDelay, baseDelay + extraWaitBaseDelay);
					yield return new WaitForSeconds (soundDelta);
					totalTime += soundDelta;
					if (baseDelay != waitBaseDelay) {
						currentTime += soundDelta;
					}
				}
				// Typing is finished: the enter sound plays and the spinner pauses. Then, after
				// the fixed spinner delay, the final sentence is shown and addedCellIndex is
				// cleared.
				if (isDevice) {
					GeneralAudioHolder.instance.PlayEffect ("device_key_1", keyVolume * 0.25f, false, 0.9f);
				} else {
					GeneralAudioHolder.instance.PlayEffect ("tecla_enter", keyVolume, false);
				}
				if (!pausedSpinner) {
					pausedSpinner = true;
					EventManager.Instance.TriggerEvent (new ChangeSpinnerEvent ("PAUSE", addedCellIndex));
				}
				EventManager.Instance.QueueEvent (new NewSentenceChatAppearEvent ());
				yield return new WaitForSeconds (current_K_FIXED_SPINNER_DELAY);
				//Esperamos un delay fijo?
				EventManager.Instance.QueueEvent (new SentenceShowFinalEvent (addedCellIndex));
				GeneralAudioHolder.instance.PlayEffect ("chat_line", keyVolume, false);
				instance.addedCellIndex = -1;
				// Gives the player reading time in proportion to typing time before the next step
				// is allowed.
				yield return new WaitForSeconds (timeToShow * current_K_READING_TIME_FACTOR);
				// A misspelled line is followed by a typed "*word" character sentence. By then the
				// error flag is cleared, so that second pass ends with ScreenWritingEndEvent.
				// Otherwise writing ends here.
				if (hasErrorInSentence) {
					hasErrorInSentence = false;
					AddSentenceToChat ("*" + wordCorrected, Sentence.K_CHARACTER_SENTENCE, false);
					PersistentDataController.instance.SaveSentence ("*" + wordCorrected + ID_SEPARATOR + currentSentenceID);
					wordCorrected = string.Empty;
				} else {
					EventManager.Instance.QueueEvent (new ScreenWritingEndEvent ());
				}
			}
		}
	}

	private void OnFastForwardEvent(FastForwardEvent e) {
		// Skips the rest of the current typing sequence but repeats its ending steps: enter sound,
		// SentenceShowFinalEvent, index reset, and either the correction line or
		// ScreenWritingEndEvent. The reading-time wait is skipped.
		if (addSentenceCoroutine != null) {
			StopCoroutine(addSentenceCoroutine);
			GeneralAudioHolder.instance.PlayEffect ("itemMenu_Select", 1f, false);
			if (FlowController.instance.variableStorage.GetValue("$UsingDevice").AsBool) {
				GeneralAudioHolder.instance.PlayEffect ("device_key_1", keyVolume*0.25f, false, 0.9f);
			} else {
				GeneralAudioHolder.instance.PlayEffect ("tecla_enter", keyVolume, false);
			}
			EventManager.Instance.QueueEvent (new SentenceShowFinalEvent (addedCellIndex));
			instance.addedCellIndex = -1;
			if (hasErrorInSentence) {
				hasErrorInSentence = false;
				AddSentenceToChat ("*" + wordCorrected, Sentence.K_CHARACTER_SENTENCE, false);
				PersistentDataController.instance.SaveSentence ("*" + wordCorrected + ID_SEPARATOR + currentSentenceID);
				wordCorrected = string.Empty;
			} else {
				EventManager.Instance.QueueEvent (new ScreenWritingEndEvent ());
			}
		}
	}

	private void SetChatSpeedValues(){
		// Debug mode overrides the chosen text speed. A speed value not listed here keeps the
		// previous timings.
		if (GameSettings.instance.isDebugMode) {
			current_K_CHARACTER_DELAY = TimingValues.DEBUG_K_CHARACTER_DELAY;
			current_K_MAX_DELAY = TimingValues.DEBUG_K_MAX_DELAY;
			current_K_FIXED_SPINNER_DELAY = TimingValues.DEBUG_K_FIXED_SPINNER_DELAY;
			current_K_READING_TIME_FACTOR = TimingValues.DEBUG_K_READING_TIME_FACTOR;
		} else {
			switch (GameSettings.instance.currentTextSpeed) {
			case GameSettings.TextSpeed.DEFAULT: {
					current_K_CHARACTER_DELAY = TimingValues.DEFAULT_K_CHARACTER_DELAY;
					current_K_MAX_DELAY = TimingValues.DEFAULT_K_MAX_DELAY;
					current_K_FIXED_SPINNER_DELAY = TimingValues.DEFAULT_K_FIXED_SPINNER_DELAY;
					current_K_READING_TIME_FACTOR = TimingValues.DEFAULT_K_READING_TIME_FACTOR;
					break;
				}
			case GameSettings.TextSpeed.SLOW: {
					current_K_CHARACTER_DELAY = TimingValues.SLOW_K_CHARACTER_DELAY;
					current_K_MAX_DELAY = TimingValues.SLOW_K_MAX_DELAY;
					current_K_FIXED_SPINNER_DELAY = TimingValues.SLOW_K_FIXED_SPINNER_DELAY;
					current_K_READING_TIME_FACTOR = TimingValues.SLOW_K_READING_TIME_FACTOR;
					break;
				}
			case GameSettings.TextSpeed.FAST: {
					current_K_CHARACTER_DELAY = TimingValues.FAST_K_CHARACTER_DELAY;
					current_K_MAX_DELAY = TimingValues.FAST_K_MAX_DELAY;
					current_K_FIXED_SPINNER_DELAY = TimingValues.FAST_K_FIXED_SPINNER_DELAY;
					current_K_READING_TIME_FACTOR = TimingValues.FAST_K_READING_TIME_FACTOR;
					break;
				}
			case GameSettings.TextSpeed.SLOWEST: {
					current_K_CHARACTER_DELAY = TimingValues.SLOWEST_K_CHARACTER_DELAY;
					current_K_MAX_DELAY = TimingValues.SLOWEST_K_MAX_DELAY;
					current_K_FIXED_SPINNER_DELAY = TimingValues.SLOWEST_K_FIXED_SPINNER_DELAY;
					current_K_READING_TIME_FACTOR = TimingValues.SLOWEST_K_READING_TIME_FACTOR;
					break;
				}
			case GameSettings.TextSpeed.FASTEST: {
					current_K_CHARACTER_DELAY = TimingValues.FASTEST_K_CHARACTER_DELAY;
					current_K_MAX_DELAY = TimingValues.FASTEST_K_MAX_DELAY;
					current_K_FIXED_SPINNER_DELAY = TimingValues.FASTEST_K_FIXED_SPINNER_DELAY;
					current_K_READING_TIME_FACTOR = TimingValues.FASTEST_K_READING_TIME_FACTOR;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Refills the list from cell 0 and sets the normalized position to 1. The scroll time argument
	/// is not used.
	/// </summary>
	private void ScrollToBottomContent(float currentScrollTime) {
		scrollRect.RefillCells(0);
		scrollRect.horizontalNormalizedPosition = 1;
	}

	/// <summary>
	/// Tweens a vector from (0, -delta) to zero with an ease-out sine. ForceScrollCallback sends
	/// only each frame's change, so the forced offsets add up to exactly -delta. When the tween
	/// completes, EnableScroll re-enables scrolling.
	/// </summary>
	private void ScrollDown(float scrollingDelta, float scrollingTime) {
		if(isScrollEnabled) {
			isScrollEnabled = false;
			initialAnchorPosition = new Vector2(0, -scrollingDelta);
			currentAnchorPosition = initialAnchorPosition;
			DOTween.To(()=> currentAnchorPosition, x=> currentAnchorPosition = x, Vector2.zero, scrollingTime).SetEase(Ease.OutSine).OnUpdate(ForceScrollCallback).OnComplete(EnableScroll);
		}
	}

	private void ForceScrollCallback() {
		// For example, if the value moves from (0,-26.5) to (0,-20), the content receives an
		// offset of (0,-6.5), and the stored value advances so the next frame's offset counts only
		// from there.
		Vector2 currentOffset = initialAnchorPosition - currentAnchorPosition;
		scrollRect.OnForcedScroll(currentOffset);
		initialAnchorPosition = currentAnchorPosition;
	}
    
    /// <summary>
    /// Restores elastic, bouncing movement after a forced scroll or when interaction is re-enabled.
    /// </summary>
    private void EnableScroll() {
        isScrollEnabled = true;
        scrollRect.movementType = LoopScrollRect.MovementType.Elastic;
        scrollRect.shouldBounce = true;
        scrollRect.elasticity = 0.1f; 
        scrollRect.decelerationRate = 0.135f;
    }

	private void StopScrolling(){
		// Fast movement is clamped and stopped. Bounce, elasticity and deceleration are turned off
		// in every case.
		if (Mathf.Abs(scrollRect.velocity.y) > K_SCROLL_VELOCITY_THRESHOLD)
		{
			scrollRect.movementType = LoopScrollRect.MovementType.Clamped;
			scrollRect.StopMovement();
		}
		scrollRect.shouldBounce = false; 
		scrollRect.elasticity = 0.0f;
		scrollRect.decelerationRate = 0.0f;
	}

	private void OnSentenceAddSilentlyEvent(SentenceAddSilentlyEvent e) {
		SilentlyAddSentence(e.sentence, e.sentenceID);
	}

	private void OnSentenceUserAddSilentlyEvent(SentenceUserAddSilentlyEvent e) {
		// Restored player lines go through the normal player path, so no typing delay applies.
		// They are not saved again here.
		scrollRect.isInteractable = true;
		scrollRect.movementType = LoopScrollRect.MovementType.Clamped;
		AddSentenceToChat(e.sentence, Sentence.K_PLAYER_SENTENCE);
	}

	/// <summary>
	/// Restores or injects a line without typing. The prefix is stripped and the line is saved with
	/// its marker and ID, then added with bypass on so writing ends at once.
	/// </summary>
	private void SilentlyAddSentence(string sentence, string sentenceID){
		currentSentenceID = sentenceID;
		scrollRect.isInteractable = true;
		scrollRect.movementType = LoopScrollRect.MovementType.Clamped;
		if(sentence.StartsWith(HACKER_YARN_MARKER)){
			sentence = sentence.Substring(HACKER_YARN_MARKER_LENGTH);			
			PersistentDataController.instance.SaveSentence(HACKER_SENTENCE_MARKER+sentence+ID_SEPARATOR+currentSentenceID);

			AddSentenceToChat(sentence, Sentence.K_HACKER_SENTENCE, true);
		}else if(sentence.StartsWith(ITEM_YARN_MARKER)){
			sentence = sentence.Substring(ITEM_YARN_MARKER_LENGTH);			
			PersistentDataController.instance.SaveSentence(ITEM_SENTENCE_MARKER+sentence+ID_SEPARATOR+currentSentenceID);

			AddSentenceToChat(sentence, Sentence.K_ITEM_SENTENCE, true);
		}else{
			PersistentDataController.instance.SaveSentence(sentence+ID_SEPARATOR+currentSentenceID);

			AddSentenceToChat(sentence, Sentence.K_CHARACTER_SENTENCE, true);
		}
	}

	private void OnSentenceShowEvent (SentenceShowEvent e) {
		StartCoroutine(SynchronizedAddSentence(e));
	}

	/// <summary>
	/// Hacker lines make the character look up and appear right away. Item and character lines
	/// first wait for the look-down animation and the end of a frame. The event's sentence is
	/// overwritten with the stripped text.
	/// </summary>
	IEnumerator SynchronizedAddSentence(SentenceShowEvent e){
		currentSentenceID = e.sentenceID;
		if(e.sentence.StartsWith(HACKER_YARN_MARKER)){
			e.sentence = e.sentence.Substring(HACKER_YARN_MARKER_LENGTH);
			
			PersistentDataController.instance.SaveSentence(HACKER_SENTENCE_MARKER+e.sentence+ID_SEPARATOR+currentSentenceID);

			characterAnimation.LookUp();
			AddSentenceToChat(e.sentence, Sentence.K_HACKER_SENTENCE);
			yield return null;

		}else if(e.sentence.StartsWith(ITEM_YARN_MARKER)){
			e.sentence = e.sentence.Substring(ITEM_YARN_MARKER_LENGTH);
			
			PersistentDataController.instance.SaveSentence(ITEM_SENTENCE_MARKER+e.sentence+ID_SEPARATOR+currentSentenceID);

			yield return StartCoroutine(characterAnimation.LookDownCoroutine());
			yield return new WaitForEndOfFrame();
			AddSentenceToChat(e.sentence, Sentence.K_ITEM_SENTENCE);

		}else{
			
			yield return StartCoroutine(characterAnimation.LookDownCoroutine());
			yield return new WaitForEndOfFrame();
			string sentenceToAdd = e.sentence;
			hasErrorInSentence = false;
			// When misspelling is allowed, a random roll at or below the chapter's percentage
			// triggers the swap, for sentences of more than 3 words. If no word can be changed,
			// the line stays as written. When misspelling is not allowed, the sentence is counted
			// with AddSpanSentence.
			if (quinnMisspellingController.isMisspellingAllowed) {
				float rnd = Random.Range(0f, 1f);
				float percentOfMissPelling = quinnMisspellingController.GetPercent(PlayerPrefsUtils.RetrieveChapter()); //Usar este si queremos caché de sentencias por updates
				if (rnd <= percentOfMissPelling) {
					string[] splitedSentence = sentenceToAdd.Split(new char[]{' '});
					if (splitedSentence.Length > K_MIN_WORDS_IN_SENTENCE_LENGHT_FOR_MISSMATCHED_WORD) {

						MispelledSentence tempSentence = MismatchWordInSentence(sentenceToAdd);
						if(tempSentence.found && tempSentence.isMisspelled)
						{
							hasErrorInSentence = true;
							sentenceToAdd = tempSentence.sentence;
							wordCorrected = tempSentence.mispelledWord;
							quinnMisspellingController.AddMisspelledWord();
						}
					}
				}
			} else {
				quinnMisspellingController.AddSpanSentence();
			}
			PersistentDataController.instance.SaveSentence(sentenceToAdd+ID_SEPARATOR+currentSentenceID);
			AddSentenceToChat(sentenceToAdd, Sentence.K_CHARACTER_SENTENCE);
		}
	}

	/// <summary>
	/// Picks the first word, in shuffled order, that has at least 4 letters, is not the sentence's
	/// first word and has none of the listed punctuation marks. It swaps a random letter with the
	/// next one, or with the previous one if the letter is last. For example, "house" at index 4
	/// becomes "houes".
	/// </summary>
	private MispelledSentence MismatchWordInSentence(string sentence) {
		string mispelledSentence = string.Empty;
		string[] splitedSentence = sentence.Split(new char[]{' '});
		int sentenceLength = splitedSentence.Length;
		string currentFirstWord = splitedSentence[0];
		splitedSentence.Shuffle();
		string wordNotMispelled = string.Empty;
		string firstWord = string.Empty;
		string finalWord = string.Empty;
		bool found = false;
		for(int i = 0; i < sentenceLength; i++) {
			string word = splitedSentence[i];
			int wordLength = word.Length;
			if (wordLength >= K_MIN_WORD_LENGHT_FOR_MISSMATCHED_WORD && word != currentFirstWord && !found) {
				bool hasPunctuation = word.IndexOfAny(new char[]{'*', '&', '#', ',', '.', '!', '?', ':', '…'}) != -1 ? true : false;
				if(!hasPunctuation)
				{
					char[] charArray = new char[wordLength];
					for(int j = 0; j < wordLength; j++) {
						charArray[j] = word[j];
					}
					int randomIndex1 = UnityEngine.Random.Range(0, wordLength);
					int randomIndex2 = randomIndex1 + 1;
					if(randomIndex2 == wordLength) {
						randomIndex2 = randomIndex1 - 1;
					}
					char firstLetter = charArray[randomIndex1];
					charArray[randomIndex1] = charArray[randomIndex2];
					charArray[randomIndex2] = firstLetter;


					for(int k = 0; k < wordLength; k++) {
						finalWord += charArray[k];
					}

					// A swap of two identical letters, as in "letter" at index 2, changes nothing.
					// The result is discarded and later words are tried.
					if(finalWord != word) {
						found = true;
						wordNotMispelled = word;
						word = finalWord;
					} else {
						finalWord = string.Empty;
						wordNotMispelled = string.Empty;
					}
				}
			}
		}

		// Rebuilds the sentence from an unshuffled split and replaces only the first occurrence of
		// the chosen word. Each word is followed by a space, so the result ends with a trailing
		// space.
		splitedSentence = sentence.Split(new char[]{' '});
		bool hasBeenMispelled = false;
		for(int i = 0; i < sentenceLength; i++) {
			string word = splitedSentence[i];
			if(!hasBeenMispelled && found && word == wordNotMispelled) {
				word = finalWord;
				hasBeenMispelled = true;
			}
			mispelledSentence += word + " ";
		}
		return new MispelledSentence(mispelledSentence, wordNotMispelled, hasBeenMispelled,found);
	}

	private void OnFeedbackShow(FeedbackShowEvent e) {
		characterAnimation.LookUp();
		scrollRect.isInteractable = true;
		inventoryButton.interactable = true;
	}
	/// <summary>
	/// Keeps the last released feedback so OnSendReleased can read its option index. A feedback
	/// release must therefore come before each send.
	/// </summary>
	private void OnFeedbackReleased(FeedbackReleasedEvent e) {
		lastFeedbackReleasedEvent = e;
	}

	private void OnSendInputNameReleased(SendInputNameReleasedEvent e) {
		AddSentenceToChat(e.inputName, Sentence.K_PLAYER_SENTENCE);
		// Saved now: only a reply is saved at the end of its node, so the name would not come back with the chat.
		PersistentDataController.instance.SaveSentence(PLAYER_SENTENCE_MARKER+e.inputName+ID_SEPARATOR+currentSentenceID);
		scrollRect.isInteractable = true;
		inventoryButton.interactable = true;
	}

	/// <summary>
	/// Re-enables chat and inventory input after the player sends, and arms the one-time SetOption
	/// call for the next shown answer.
	/// </summary>
	private void OnSendReleased (SendReleasedEvent e) {
		AddSentenceToChat(e.chatSentence, Sentence.K_PLAYER_SENTENCE);
		scrollRect.isInteractable = true;
		inventoryButton.interactable = true;
		optionSent = false;
		currentOption = lastFeedbackReleasedEvent.optionIndex;
	}

	private void OnAnswerShownEvent(AnswerShownEvent e) {
		if(!optionSent)
		{
			optionSent = true;
			// Needs an object tagged "GameController" that carries a DialogueUIController.
			GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
			DialogueUIController dialogController = gameController.GetComponent<DialogueUIController>();
			dialogController.SetOption(currentOption);
		}
	}

	public void ShowChatTab() {
		inventoryButton.GetComponent<TabButtonsScript>().HideInventory();
		inventoryButton.interactable = true;
	}

	public void EnableInteraction() {
		EnableScroll();
		scrollRect.isInteractable = true;
		inventoryButton.interactable = true;
	}
	public void DisableInteraction() {
		scrollRect.isInteractable = false;
		inventoryButton.interactable = false;
	}
	public void RefillChat() {
		scrollRect.RefillCells();
	}
	/// <summary>
	/// Saves the last player line once with the player marker and the current sentence ID, then
	/// clears it. A second call with nothing new then does nothing.
	/// </summary>
	public void StoreLastSentenceInChat() {
		if(lastPlayerSentence != string.Empty) {
			PersistentDataController.instance.SaveSentence(PLAYER_SENTENCE_MARKER+lastPlayerSentence+ID_SEPARATOR+currentSentenceID);
			lastPlayerSentence = string.Empty;
		}
	}

	/// <summary>
	/// Chapter titles and notifications are added silently. They skip typing and are not saved by
	/// these methods.
	/// </summary>
	public void AddChapterToChat(string chapterLabel)
	{
		AddSentenceToChat(chapterLabel, Sentence.K_CHAPTER_TITLE, true);
	}

	public void AddNotificationToChat(string sentence) {
		AddSentenceToChat(sentence, Sentence.K_CHARACTER_SENTENCE, true);
	}
}
