/*
 * Shows one sentence from UserInterfaceController.sentenceList in a reused list cell, choosing
 * bubble sprite, text colour, alignment and offsets from the sentence's owner, and sizing the cell
 * from its wrapped line count. ScrollCellIndex does the styling and decides whether the text shows
 * at once or stays hidden behind a spinner because the cell is the one just added. A hidden cell
 * is revealed by a SentenceShowFinalEvent, by OnFastForward, or, for player lines, by
 * ShowShortSpinner after one height pass. ChangeSpinnerEvent switches the spinner animator of the
 * matching cell between Loading and Stopped. State shared across these calls includes
 * currentSentenceData, the addedCellIndex kept on UserInterfaceController, and the font and size
 * captured on the first styling pass.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one recycled chat cell: styling by speaker, typing spinner, fast-forward, and layout
/// height per language and device.
/// </summary>
public class SentenceIndexCallback : MonoBehaviour
{
    /// <summary>
    /// Both state hashes are computed once per type, so the repeated Animator.Play calls in
    /// ShowSpinner and SetAnimatorDelayed skip a string lookup each time.
    /// </summary>
    private readonly static int hashedLoading = Animator.StringToHash("Loading");
    private readonly static int hashedStopped = Animator.StringToHash("Stopped");
    /// <summary>
    /// One shared WaitForSeconds of 0.8 s, reused by every SetAnimatorDelayed call.
    /// </summary>
    private readonly static YieldInstruction delayEnumerator = new WaitForSeconds(0.8f);
    private const float RANDOM_ANIMATE_PAUSE = 0.1f;
    public Font chapterFont;
    /// <summary>
    /// Set to true by OnFastForward and reset to false only in Awake, so a recycled cell keeps the
    /// value across later ScrollCellIndex calls.
    /// </summary>
    private bool hasFastForwarded;
    /// <summary>
    /// Holds the ShowSpinner coroutine so OnFastForward can stop it; ScrollCellIndex assigns it
    /// only for character, hacker and item lines.
    /// </summary>
    private Coroutine showSpinnerCoroutine;
    private float K_KEY_SOUND_DELAY = 0.025f;
    /// <summary>
    /// These two starting values are what Awake's default branch keeps on non-phone devices; every
    /// other branch replaces both.
    /// </summary>
    private int K_BASE_PREFERRED_HEIGHT = 12;
    private int K_DELTA_PREFERRED_HEIGHT = 7;

    /// <summary>
    /// Position in sentenceList that the cell shows now; it is compared with addedCellIndex and
    /// with the index carried by ChangeSpinnerEvent.
    /// </summary>
    public int cellIndex;

    public LayoutElement cellLayout;
    public RectTransform bubbleRectTransform;
    public Image spinner;
    public Image bubble;
    public Text text;
    public GameObject newItemMarker;
    public Text newItemText;

    /// <summary>
    /// Volume passed to every "chat_line" effect this cell plays.
    /// </summary>
    public float keyVolume = 0.5F;
    private string sentence;
    private Sentence currentSentenceData;
    /// <summary>
    /// The first in-range ScrollCellIndex call stores the prefab font size here together with
    /// chatFont, so later calls can undo the chapter-title size.
    /// </summary>
    private int originalTextSize = -1;
    private bool isShowingCorrectTranslatedText = true;

    /// <summary>
    /// The four timing fields are copied from TimingValues on each ScrollCellIndex call, from the
    /// debug flag or from the chosen text speed.
    /// </summary>
    private float current_K_CHARACTER_DELAY;
    private float current_K_MAX_DELAY;
    private float current_K_FIXED_SPINNER_DELAY;
    private float current_K_READING_TIME_FACTOR;
    private OrganicWebcamAnimations organicWebcamAnimations;

    private Font chatFont;
    private string sentenceID;
    private string sentenceTranslated;

    /// <summary>
    /// The language code is read only here, so a language change after the cell is created leaves
    /// its heights as they were.
    /// </summary>
    private void Awake()
    {
        // Line-height constants come from per-language font groups for ja, zh and ru; other
        // languages change them only on phones.
        switch (LocalizationManager.CurrentLanguageCode)
        {
            // Only the ja, zh and ru branches set line spacing to 0.9; other languages keep the
            // prefab's spacing.
            case "ja":
                if (DeviceDetector.deviceType == DeviceType.Phone)
                {
                    K_BASE_PREFERRED_HEIGHT = LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.SENTENCE_BASE_PREFERRED_HEIGHT;
                    K_DELTA_PREFERRED_HEIGHT = LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.SENTENCE_DELTA_PREFERRED_HEIGHT;
                }
                else
                {
                    K_BASE_PREFERRED_HEIGHT = LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.SENTENCE_BASE_PREFERRED_HEIGHT;
                    K_DELTA_PREFERRED_HEIGHT = LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.SENTENCE_DELTA_PREFERRED_HEIGHT;
                }
                text.lineSpacing = 0.9f;
                break;
            // "zh" and "zh-tw" share one branch and the Chinese font group.
            case "zh":
            case "zh-tw":
                if (DeviceDetector.deviceType == DeviceType.Phone)
                {
                    K_BASE_PREFERRED_HEIGHT = LocalizationController.instance.chineseFontGroupConfiguration.phoneFont.SENTENCE_BASE_PREFERRED_HEIGHT;
                    K_DELTA_PREFERRED_HEIGHT = LocalizationController.instance.chineseFontGroupConfiguration.phoneFont.SENTENCE_DELTA_PREFERRED_HEIGHT;
                }
                else
                {
                    K_BASE_PREFERRED_HEIGHT = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.SENTENCE_BASE_PREFERRED_HEIGHT;
                    K_DELTA_PREFERRED_HEIGHT = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.SENTENCE_DELTA_PREFERRED_HEIGHT;
                }
                text.lineSpacing = 0.9f;
                break;
            case "ru":
                if (DeviceDetector.deviceType == DeviceType.Phone)
                {
                    K_BASE_PREFERRED_HEIGHT = LocalizationController.instance.russianFontGroupConfiguration.phoneFont.SENTENCE_BASE_PREFERRED_HEIGHT;
                    K_DELTA_PREFERRED_HEIGHT = LocalizationController.instance.russianFontGroupConfiguration.phoneFont.SENTENCE_DELTA_PREFERRED_HEIGHT;
                }
                else
                {
                    K_BASE_PREFERRED_HEIGHT = LocalizationController.instance.russianFontGroupConfiguration.standardFont.SENTENCE_BASE_PREFERRED_HEIGHT;
                    K_DELTA_PREFERRED_HEIGHT = LocalizationController.instance.russianFontGroupConfiguration.standardFont.SENTENCE_DELTA_PREFERRED_HEIGHT;
                }
                text.lineSpacing = 0.9f;
                break;
            // Phones in every other language use the DeviceDetector phone constants; other devices
            // keep the field values 12 and 7.
            default:
                if (DeviceDetector.deviceType == DeviceType.Phone)
                {
                    K_BASE_PREFERRED_HEIGHT = DeviceDetector.K_PHONE_SENTENCE_BASE_PREFERRED_HEIGHT;
                    K_DELTA_PREFERRED_HEIGHT = DeviceDetector.K_PHONE_SENTENCE_DELTA_PREFERRED_HEIGHT;
                }
                break;
        }
        hasFastForwarded = false;
    }
    private void OnDisable()
    {
        // Listeners are removed on disable and re-added on enable, so recycled cells that are
        // switched off do not react to spinner or show events.
        if (EventManager.Instance != null)
        {
            // The null check on EventManager.Instance lets the cell be disabled while no event
            // manager exists.
            EventManager.Instance.RemoveListener<ChangeSpinnerEvent>(OnChangeSpinner);
            EventManager.Instance.RemoveListener<SentenceShowFinalEvent>(OnSentenceShowFinal);
        }
    }

    private void OnEnable()
    {
        if (EventManager.Instance != null)
        {
            // Each enable adds the listeners once, and the matching disable removes them, which
            // keeps a cell from being registered twice.
            EventManager.Instance.AddListener<ChangeSpinnerEvent>(OnChangeSpinner);
            EventManager.Instance.AddListener<SentenceShowFinalEvent>(OnSentenceShowFinal);
        }
    }

    /// <summary>
    /// Called while a newly added cell is still hidden; it shows the text at once and also does the
    /// steps that ShowSentence leaves out: the sound, clearing addedCellIndex, and queuing
    /// ScreenWritingEndEvent.
    /// </summary>
    public void OnFastForward()
    {
        hasFastForwarded = true;

        // Stopping Spinner Coroutine
        StopCoroutine(showSpinnerCoroutine);

        // - Hide Spinner
        spinner.enabled = false;

        // - Show the text
        // - Play chat_line SFX without delay
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        // The bubble was turned off in ScrollCellIndex while the spinner showed, so it must be
        // turned back on with the text.
        bubble.enabled = true;
        // ScrollCellIndex hides the new-item marker for hidden cells, so item lines turn it on and
        // size it only now.
        if (currentSentenceData.owner == Sentence.K_ITEM_SENTENCE)
        {
            newItemMarker.SetActive(true);
            SetupItemMarker();
        }
        GeneralAudioHolder.instance.PlayEffect("chat_line", keyVolume);

        // -1 clears the newly added cell, so a rebuild of this cell shows the bubble directly
        // instead of the spinner.
        UserInterfaceController.instance.addedCellIndex = -1;

        // Dispatching end event
        EventManager.Instance.QueueEvent(new ScreenWritingEndEvent());
    }

    public void OnClick()
    {
    }

    /// <summary>
    /// No cellIndex check is made here, so every enabled cell that receives the event runs
    /// ShowSentence, not only the newly added one.
    /// </summary>
    private void OnSentenceShowFinal(SentenceShowFinalEvent e)
    {
        ShowSentence();
    }

    /// <summary>
    /// Reveals the text without sound, without changing addedCellIndex and without raising any
    /// event.
    /// </summary>
    private void ShowSentence()
    {
        spinner.enabled = false;

        // Only alpha changes; the owner colour set in ScrollCellIndex stays.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        bubble.enabled = true;
        if (currentSentenceData.owner == Sentence.K_ITEM_SENTENCE)
        {
            newItemMarker.SetActive(true);
            SetupItemMarker();
        }
    }

    /// <summary>
    /// Events carry a cell index; only the matching cell restarts its spinner, after the 0.8 s
    /// delay, in Stopped for "PAUSE" and otherwise in Loading.
    /// </summary>
    private void OnChangeSpinner(ChangeSpinnerEvent e)
    {
        // Despite its name, the event's sentenceID is compared with cellIndex, the list position,
        // not with the string ID kept in the sentenceID field.
        int sentenceID = e.sentenceID;
        string type = e.type;
        if (this.cellIndex == sentenceID)
        {
            // The first Animator found on this object or its children is the one driven.
            Animator spinnerAnimator = GetComponentInChildren<Animator>();
            bool animatorStopped = false;
            // Any type other than exactly "PAUSE" plays Loading.
            if (type == "PAUSE")
            {
                animatorStopped = true;
            }

            // Each event starts its own delayed coroutine; all wait the same 0.8 s, so when
            // several overlap, the state from the last event is the one left playing.
            StartCoroutine(SetAnimatorDelayed(spinnerAnimator, animatorStopped));
        }
    }

    /// <summary>
    /// Called when the list recycles this cell for index idx; restyles everything, since the object
    /// may last have shown a different sentence.
    /// </summary>
    private void ScrollCellIndex(int idx)
    {
        // Debug mode overrides the chosen text speed with very short delays.
        if (GameSettings.instance.isDebugMode)
        {
            current_K_CHARACTER_DELAY = TimingValues.DEBUG_K_CHARACTER_DELAY;
            current_K_MAX_DELAY = TimingValues.DEBUG_K_MAX_DELAY;
            current_K_FIXED_SPINNER_DELAY = TimingValues.DEBUG_K_FIXED_SPINNER_DELAY;
            current_K_READING_TIME_FACTOR = TimingValues.DEBUG_K_READING_TIME_FACTOR;
        }
        else
        {
            // A speed value that matches no case leaves the timing fields as they were, which is
            // zero on a cell's first call.
            switch (GameSettings.instance.currentTextSpeed)
            {
                case GameSettings.TextSpeed.DEFAULT: // DEFAULT / MEDIUM
                    current_K_CHARACTER_DELAY = TimingValues.DEFAULT_K_CHARACTER_DELAY;
                    current_K_MAX_DELAY = TimingValues.DEFAULT_K_MAX_DELAY;
                    current_K_FIXED_SPINNER_DELAY = TimingValues.DEFAULT_K_FIXED_SPINNER_DELAY;
                    current_K_READING_TIME_FACTOR = TimingValues.DEFAULT_K_READING_TIME_FACTOR;
                    break;
                case GameSettings.TextSpeed.SLOW: // SLOW
                    current_K_CHARACTER_DELAY = TimingValues.SLOW_K_CHARACTER_DELAY;
                    current_K_MAX_DELAY = TimingValues.SLOW_K_MAX_DELAY;
                    current_K_FIXED_SPINNER_DELAY = TimingValues.SLOW_K_FIXED_SPINNER_DELAY;
                    current_K_READING_TIME_FACTOR = TimingValues.SLOW_K_READING_TIME_FACTOR;
                    break;
                case GameSettings.TextSpeed.FAST: // FAST
                    current_K_CHARACTER_DELAY = TimingValues.FAST_K_CHARACTER_DELAY;
                    current_K_MAX_DELAY = TimingValues.FAST_K_MAX_DELAY;
                    current_K_FIXED_SPINNER_DELAY = TimingValues.FAST_K_FIXED_SPINNER_DELAY;
                    current_K_READING_TIME_FACTOR = TimingValues.FAST_K_READING_TIME_FACTOR;
                    break;
                case GameSettings.TextSpeed.SLOWEST: // SLOWEST
                    current_K_CHARACTER_DELAY = TimingValues.SLOWEST_K_CHARACTER_DELAY;
                    current_K_MAX_DELAY = TimingValues.SLOWEST_K_MAX_DELAY;
                    current_K_FIXED_SPINNER_DELAY = TimingValues.SLOWEST_K_FIXED_SPINNER_DELAY;
                    current_K_READING_TIME_FACTOR = TimingValues.SLOWEST_K_READING_TIME_FACTOR;
                    break;
                case GameSettings.TextSpeed.FASTEST: // FASTEST
                    current_K_CHARACTER_DELAY = TimingValues.FASTEST_K_CHARACTER_DELAY;
                    current_K_MAX_DELAY = TimingValues.FASTEST_K_MAX_DELAY;
                    current_K_FIXED_SPINNER_DELAY = TimingValues.FASTEST_K_FIXED_SPINNER_DELAY;
                    current_K_READING_TIME_FACTOR = TimingValues.FASTEST_K_READING_TIME_FACTOR;
                    break;
            }


        }
        // cellIndex and the object name are set before the range check, so an out-of-range index
        // still renames the cell, e.g. idx 4 gives "Cell 4".
        this.cellIndex = idx;
        string name = "Cell " + idx.ToString();
        this.gameObject.name = name;
        // Without a Text component the cell is renamed but not styled or sized.
        if (this.text != null)
        {
            this.sentence = this.text.text;
            // Out-of-range indices leave the cell as it was.
            if (idx >= 0 && idx < UserInterfaceController.instance.sentenceList.Count)
            {
                // The ShowSentence, OnFastForward, AdaptHeight and SetupItemMarker steps all read
                // the owner from currentSentenceData, so it must be set before any of them runs.
                currentSentenceData = UserInterfaceController.instance.sentenceList[idx];

                sentenceID = currentSentenceData.sentenceID;
                sentenceTranslated = currentSentenceData.text;

                // The colour is reset to white because a chapter title on an earlier pass set it
                // to clear.
                bubble.color = Color.white;

                // Alignment and the text's y position are reset here because a chapter title sets
                // LowerCenter and y 2.5, and a recycled object would keep them.
                text.text = currentSentenceData.text;
                text.alignment = TextAnchor.MiddleLeft;
                text.rectTransform.anchoredPosition = new Vector2(text.rectTransform.anchoredPosition.x, 0);
                // The first call records the prefab font and size; later calls restore them,
                // because chapter titles shrink the font to 6.
                if (originalTextSize != -1)
                {
                    text.font = chatFont;
                    text.fontSize = originalTextSize;
                }
                else
                {
                    originalTextSize = text.fontSize;
                    chatFont = text.font;
                }

                // The sentence field is taken again after the new text is assigned, so it ends up
                // holding the untouched sentence text, before any chapter uppercasing.
                sentence = text.text;

                // The marker starts hidden on every pass and is turned on only where an item
                // line's bubble is shown.
                newItemMarker.SetActive(false);


                // Width comes from ChatWidthController on every pass, so a panel width change
                // reaches cells as they are reused.
                cellLayout.preferredWidth = ChatWidthController.instance.GetPanelWidth();

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();
                // Right text inset of 5 for normal bubbles; item lines widen it to 17, and
                // SetupItemMarker may set it again per language.
                rectText.offsetMax = new Vector2(-5, rectText.offsetMax.y);

                // Character, hacker and item bubbles sit at x -6, player bubbles at 6 and chapter
                // titles at 0, keeping other-speaker lines and the player's own lines on different
                // sides.
                if (currentSentenceData.owner == Sentence.K_CHARACTER_SENTENCE)
                {
                    bubble.sprite = UserInterfaceController.instance.characterBubble;

                    text.color = new Color(0.14f, 0.86f, 0.74f, 1.0f);
                    bubbleRectTransform.anchoredPosition = new Vector2(-6, bubbleRectTransform.anchoredPosition.y);
                }
                else if (currentSentenceData.owner == Sentence.K_HACKER_SENTENCE)
                {
                    bubble.sprite = UserInterfaceController.instance.hackerBubble;

                    text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                    bubbleRectTransform.anchoredPosition = new Vector2(-6, bubbleRectTransform.anchoredPosition.y);
                }
                else if (currentSentenceData.owner == Sentence.K_ITEM_SENTENCE)
                {
                    bubble.sprite = UserInterfaceController.instance.itemBubble;

                    text.color = new Color(0.0f, 0.34f, 0.28f, 1.0f);
                    bubbleRectTransform.anchoredPosition = new Vector2(-6, bubbleRectTransform.anchoredPosition.y);

                    // Item lines widen the right inset from 5 to 17 to leave room for the new-item
                    // marker.
                    rectText.offsetMax = new Vector2(-17, rectText.offsetMax.y);
                }
                else if (currentSentenceData.owner == Sentence.K_CHAPTER_TITLE)
                {
                    // A chapter title has no bubble: the sprite is cleared and the image made
                    // transparent, leaving only centred, uppercase, size-6 text raised by 2.5.
                    bubble.sprite = null;
                    bubble.color = Color.clear;

                    text.color = new Color(0.35f, 0.67f, 0.62f, 1.0f);

                    text.alignment = TextAnchor.LowerCenter;

                    // ToUpper follows the current culture's casing rules.
                    text.text = text.text.ToUpper();

                    text.fontSize = 6;

                    text.rectTransform.anchoredPosition = new Vector2(text.rectTransform.anchoredPosition.x, 2.50f);

                    bubbleRectTransform.anchoredPosition = new Vector2(0, bubbleRectTransform.anchoredPosition.y);

                }
                else
                {
                    // This branch covers K_PLAYER_SENTENCE and any owner value not matched above.
                    bubble.sprite = UserInterfaceController.instance.playerBubble;

                    text.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    bubbleRectTransform.anchoredPosition = new Vector2(6, bubbleRectTransform.anchoredPosition.y);
                }

                // Only the newly added cell starts hidden behind a spinner; chapter titles always
                // appear at once.
                if (UserInterfaceController.instance.addedCellIndex == idx && currentSentenceData.owner != Sentence.K_CHAPTER_TITLE)
                {
                    // Alpha 0 hides the text while keeping it in layout, so the height can still
                    // be measured.
                    this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, 0);
                    // The spinner stands in for the bubble until the sentence is revealed.
                    spinner.enabled = true;
                    bubble.enabled = false;

                    // Forces layout so the text rect has its current size before AdaptHeight
                    // measures it.
                    Canvas.ForceUpdateCanvases();

                    // Other speakers' lines keep the long spinner until a SentenceShowFinalEvent
                    // or a fast-forward; the player's own line reveals itself after one height
                    // pass.
                    if (currentSentenceData.owner == Sentence.K_CHARACTER_SENTENCE || currentSentenceData.owner == Sentence.K_HACKER_SENTENCE || currentSentenceData.owner == Sentence.K_ITEM_SENTENCE)
                    {
                        // The handle is kept because OnFastForward stops this coroutine; the
                        // player's short spinner is not kept.
                        showSpinnerCoroutine = StartCoroutine(ShowSpinner());
                    }
                    else if (currentSentenceData.owner == Sentence.K_PLAYER_SENTENCE)
                    {
                        StartCoroutine(ShowShortSpinner());
                    }
                }

                else
                {
                    // Cells that are not the newly added one, or are chapter titles, show fully at
                    // once, as when scrolling back over earlier lines.
                    spinner.enabled = false;

                    bubble.enabled = true;
                    if (currentSentenceData.owner == Sentence.K_ITEM_SENTENCE)
                    {
                        newItemMarker.SetActive(true);
                        SetupItemMarker();
                    }

                    // Layout is forced here as well, so AdaptHeight measures the rect width set
                    // for this sentence.
                    Canvas.ForceUpdateCanvases();

                    StartCoroutine(AdaptHeight());
                }
            }
        }
    }

    /// <summary>
    /// Sizes the new-item marker and makes room for it by insetting the text's right edge, e.g. ja
    /// phone has a 30-wide marker and a -35 inset; where a language/device pair sets nothing, the
    /// earlier inset stays.
    /// </summary>
    private void SetupItemMarker()
    {
        // Each language and device pair sets the marker size and, for most pairs, a wider right
        // text inset; e.g. de on a phone gives a 25 by 11 marker and a -27 inset.
        if (LocalizationManager.CurrentLanguageCode == "ja")
        {
            if (DeviceDetector.deviceType == DeviceType.Phone)
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(30, 11);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();
                rectText.offsetMax = new Vector2(-35, rectText.offsetMax.y);
            }
            else
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(21.5f, 9);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();
                rectText.offsetMax = new Vector2(-26, rectText.offsetMax.y);
            }
        }
        else if (LocalizationManager.CurrentLanguageCode == "ko")
        {
            if (DeviceDetector.deviceType == DeviceType.Phone)
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(17, 11);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();

                rectText.offsetMax = new Vector2(-21, rectText.offsetMax.y);
            }
            else
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(20f, 8);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();

                rectText.offsetMax = new Vector2(-23f, rectText.offsetMax.y);
            }
        }
        else if (LocalizationManager.CurrentLanguageCode == "zh" || LocalizationManager.CurrentLanguageCode == "zh-tw")
        {
            // Neither zh branch changes the text inset, so the -17 from ScrollCellIndex stays for
            // Chinese item lines.
            if (DeviceDetector.deviceType == DeviceType.Phone)
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(13.5f, 11);
            }
            else
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(13, 9f);
                // GetComponentInChildren checks the object itself first, so this returns
                // newItemText's own RectTransform, whose y is set to 0 here.
                var newItemTextRect = newItemText.GetComponentInChildren<RectTransform>();
                newItemTextRect.anchoredPosition = new Vector2(newItemTextRect.anchoredPosition.x, 0f);
            }
        }
        else if (LocalizationManager.CurrentLanguageCode == "de")
        {
            if (DeviceDetector.deviceType == DeviceType.Phone)
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(25f, 11);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();
                rectText.offsetMax = new Vector2(-27, rectText.offsetMax.y);
            }
            else
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(20f, 8f);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();

                rectText.offsetMax = new Vector2(-23f, rectText.offsetMax.y);
            }
        }
        else if (LocalizationManager.CurrentLanguageCode == "ru")
        {
            // For ru and fr only phones are adjusted; other devices keep the -17 inset and the
            // marker's previous size.
            if (DeviceDetector.deviceType == DeviceType.Phone)
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(31, 11);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();
                rectText.offsetMax = new Vector2(-33, rectText.offsetMax.y);
            }
        }
        else if (LocalizationManager.CurrentLanguageCode == "fr")
        {
            if (DeviceDetector.deviceType == DeviceType.Phone)
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(22, 11);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();
                rectText.offsetMax = new Vector2(-27, rectText.offsetMax.y);
            }
        }
        else
        {
            // Any other language on a phone gets a 16 by 9 marker and a -22 inset; other devices
            // change nothing.
            if (DeviceDetector.deviceType == DeviceType.Phone)
            {
                RectTransform newItemMarkerRect = newItemMarker.GetComponent<RectTransform>();
                newItemMarkerRect.sizeDelta = new Vector2(16, 9);

                RectTransform rectText = text.gameObject.GetComponent<RectTransform>();

                rectText.offsetMax = new Vector2(-22, rectText.offsetMax.y);
            }
        }
    }

    /// <summary>
    /// Restarts the Loading animation only if the cell is still the added one, then sizes the cell;
    /// it never reveals the text itself.
    /// </summary>
    private IEnumerator ShowSpinner()
    {
        bool isDevice = FlowController.instance.variableStorage.GetValue("$UsingDevice").AsBool;
        if (UserInterfaceController.instance.addedCellIndex == cellIndex)
        {
            // The first Animator found on this object or its children is taken as the spinner, as
            // in OnChangeSpinner.
            Animator spinnerAnimator = GetComponentInChildren<Animator>();
            // Restarts the Loading state from its first frame.
            spinnerAnimator.Play(hashedLoading, -1, 0);
        }

        // Yielding the AdaptHeight enumerator runs it inside this coroutine, so ShowSpinner ends
        // one frame after the height is set.
        yield return AdaptHeight();
    }

    /// <summary>
    /// The shared 0.8 s WaitForSeconds can be reused by many coroutines at once, since each one
    /// keeps its own start time.
    /// </summary>
    private IEnumerator SetAnimatorDelayed(Animator spinnerAnimator, bool animatorStopped)
    {
        yield return delayEnumerator;
        if (animatorStopped)
        {
            // Both states are played from normalised time 0 on the default layer, so the animation
            // restarts rather than continuing.
            spinnerAnimator.Play(hashedStopped, -1, 0);
        }
        else
        {
            spinnerAnimator.Play(hashedLoading, -1, 0);
        }
    }

    /// <summary>
    /// The player's own line shows after one height pass: text becomes visible, the bubble returns,
    /// the sound plays, and the added-cell mark clears.
    /// </summary>
    private IEnumerator ShowShortSpinner()
    {
        // The text stays hidden until the height is set and a frame has passed, so the revealed
        // line shows at its final height.
        yield return AdaptHeight();
        spinner.enabled = false;
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        bubble.enabled = true;

        GeneralAudioHolder.instance.PlayEffect("chat_line", keyVolume);

        // Clearing the added index means a later ScrollCellIndex for this row shows it at once
        // instead of starting the spinner again.
        UserInterfaceController.instance.addedCellIndex = -1;
    }

    /// <summary>
    /// Height depends on line count, not on measured pixels; e.g. base 12 and delta 7 with 3 lines
    /// gives 12 + 2*7 = 26.
    /// </summary>
    private IEnumerator AdaptHeight()
    {
        // Chapter titles skip measuring and use a fixed height instead.
        if (currentSentenceData.owner != Sentence.K_CHAPTER_TITLE)
        {
            // Settings use the current rect size; the width decides where lines wrap, which is why
            // callers force a canvas update first.
            TextGenerationSettings settings = text.GetGenerationSettings(new Vector2(text.rectTransform.rect.width, text.rectTransform.rect.height));
            // The GetPreferredHeight call fills cachedTextGenerator, so lines.Count below reflects
            // this text at the current width.
            float expectedHeight = text.cachedTextGenerator.GetPreferredHeight(text.text, settings);
            // lines.Count reads the generator that GetPreferredHeight just filled; expectedHeight
            // itself is not used for the size.
            int lineCount = text.cachedTextGenerator.lines.Count;

            // One line gives just the base, e.g. 12; each extra line adds the delta, so with base
            // 12 and delta 7, five lines give 12 + 4*7 = 40.
            cellLayout.preferredHeight = K_BASE_PREFERRED_HEIGHT + (lineCount - 1) * K_DELTA_PREFERRED_HEIGHT;
        }
        else
        {
            // Chapter titles get a fixed double base height, whatever their length.
            cellLayout.preferredHeight = 2 * K_BASE_PREFERRED_HEIGHT;
        }
        

        // Waits one frame so callers that yield on this resume after the new height is set.
        yield return null;
    }
}
