/*
 * Turns controller input on the start menu into focus moves, presses and clicks on the menu's
 * buttons, and decides which screen is open by reading each screen's CanvasGroup alpha every
 * frame. Update calls HandleInput, which gets the active screen from GetActiveScreen and then
 * routes the input. The back button returns to the main menu, the Command button opens or closes
 * the credits, the left stick moves focus, and Action1 presses and releases the focused button.
 * Focus lives in currentFocusedButton and is changed only through FocusOnButton, which plays the
 * rollover or rollout on whichever button component it finds. Stick navigation finds neighbours
 * with a 2D collider probe, so the button colliders are switched on just for each search and
 * switched off again straight after.
 */
using UnityEngine;
using InControl;
using UnityEngine.UI;
using DG.Tweening;

public class StartMenuScreenInputHandler : MonoBehaviour
{
    /// <summary>
    /// Each screen counts as open only while its CanvasGroup alpha is exactly 1; see
    /// GetActiveScreen for which one wins when several are at 1.
    /// </summary>
    [Header("Screens")]
    public CanvasGroup languagesScreen;
    public CanvasGroup statsScreen;
    public CanvasGroup textSpeedScreen;
    public CanvasGroup clearScreen;
    public CanvasGroup loadNodesScreen;
    public CanvasGroup warningChangeLanguageScreen;
    public CanvasGroup credits2Screen;
    public CanvasGroup brightnessScreen;

    /// <summary>
    /// Buttons are matched by object identity in GetUIElementForButton, and their component types
    /// decide which rollover, press or click call FocusOnButton, PressDownOnButton and
    /// PressUpOnButton make.
    /// </summary>
    [Header("Rollover buttons")]
    public ItemContinueMobileButton continueButton;
    public ItemMobileButton languagesButton;
    public ItemContentMobile englishButton;
    public ItemContentMobile catalanButton;
    public ItemContentMobile spanishButton;
    public ItemContentMobile japaneseButton;
    public ItemContentMobile southKoreanButton;
    public ItemContentMobile portugueseButton;
    public ItemContentMobile russianButton;
    public ItemContentMobile chineseButton;
    public ItemMobileButton statsButton;
    public ItemMobileButton textSpeedButton;
    public ItemContentMobile slowSpeedButton;
    public ItemContentMobile normalSpeedButton;
    public ItemContentMobile fastSpeedButton;
    public ItemMobileButton clearButton;
    public ItemContentMobile clearYesButton;
    public ItemContentMobile clearNoButton;
    public ItemContentMobile acceptWarningLanguageButton;
    public ItemContentMobile cancelWarningLanguageButton;
    public ItemMobileButton loadNodesButton;
    public ItemMobileButton brightnessButton;
    public ItemContentMobile puzzleLightButton;
    public ItemContentMobile puzzlePlateButton;
    public ItemContentMobile puzzleBooksButton;
    public ItemContentMobile puzzleWallButton;
    public ItemContentMobile puzzleMatryoshkaButton;
    public ItemContentMobile puzzleFountainButton;
    public ItemContentMobile puzzleShaturangaButton;
    public ItemContentMobile puzzleMirrorsButton;
    public ItemContentMobile puzzleCryptexButton;
    public ItemBackMobile backButton;
    public BrightnessChangeButton darkerButton;
    public BrightnessChangeButton lighterButton;
    public WarningChangeLanguage warningChangeLanguage;
    public LoginMobileButton loginButton;

    /// <summary>
    /// Whatever is assigned in the Inspector is discarded: Awake clears the array, and it is then
    /// filled from a scene-wide search in RefreshBoxColliders.
    /// </summary>
    [Header("BoxCollider2D")]
    public BoxCollider2D[] boxColliders;

    /// <summary>
    /// The single button that controller navigation, presses and clicks act on, or null when
    /// nothing is focused (for example on the Stats screen, whose default focus is null).
    /// </summary>
    private GameObject currentFocusedButton;
    /// <summary>
    /// These two are written only by the public FocusOn, which keeps one main-menu focus and one
    /// content focus apart.
    /// </summary>
    private GameObject currentMainMenuFocus;
    private GameObject currentContentMenuFocus;
    private LookForCollider2D lookForCollider2D;
    /// <summary>
    /// The language item the player released before the change-language warning opened, so focus
    /// can go back to it when the warning is accepted, cancelled or dismissed.
    /// </summary>
    private GameObject lastLangFocusedItem;
    /// <summary>
    /// While true, HandleInput returns at once and no menu input is processed.
    /// </summary>
    bool isBlocked;

    /// <summary>
    /// Derived fresh each frame from CanvasGroup alphas and never stored; Main is what is left when
    /// no other screen is fully visible.
    /// </summary>
    private enum Screen
    {
        Main,
        Languages,
        Stats,
        TextSpeed,
        Clear,
        LoadNodes,
        WarningChangeLanguage,
        Credits2,
        Brightness
    }

    /// <summary>
    /// Identifies a button by comparing it with the serialized references; buttons not listed
    /// there, such as the warning accept and cancel buttons, map to Unknown.
    /// </summary>
    private enum UIElement
    {
        Unknown,
        Continue,
        Languages,
        Stats,
        TextSpeed,
        Clear,
        LoadNodes,
        Back,
        English,
        Catalan,
        Spanish,
        Japanese,
        SouthKorean,
        Portuguese,
        Russian,
        Chinese,
        TextSpeedSlow,
        TextSpeedNormal,
        TextSpeedFast,
        ClearYes,
        ClearNo,
        PuzzleLight,
        PuzzlePlate,
        PuzzleBooks,
        PuzzleWall,
        PuzzleMatryoshka,
        PuzzleFountain,
        PuzzleShaturanga,
        PuzzleMirrors,
        PuzzleCryptex,
        Brightness,
        DarkerBrightness,
        LighterBrightness,
        Login
    }

    /// <summary>
    /// Fetched from the credits screen's own object in Awake and used to show, hide and page the
    /// credits.
    /// </summary>
    private Credits2Controller creditsController;

    void Awake()
    {
        lookForCollider2D = GetComponent<LookForCollider2D>();

        // Clearing the array makes EnableButtonColliders rebuild it from the scene, and passing
        // Screen.Clear with enable false switches every collider found off, the ContinueButton
        // included, so no probe can hit a button until a search turns them on.
        boxColliders = null;
        EnableButtonColliders(false, Screen.Clear);
        creditsController = credits2Screen.GetComponent<Credits2Controller>();
    }

    void Start()
    {
    }

    void Update()
    {
        HandleInput();
    }

    void OnDestroy()
    {
        boxColliders = null;
    }

    /// <summary>
    /// Runs once per frame and handles at most one back, confirm and navigation step, in a fixed
    /// order: login, back or dismiss, credits, then stick navigation and Action1.
    /// </summary>
    void HandleInput()
    {
        if (isBlocked)
            return;

        Screen activeScreen = GetActiveScreen();

        // login
        if (InputController.instance.WasPressedInput(InputControlType.Action4))
        {
            EventManager.Instance.QueueEvent(new ChangeSceneEvent(0));
            PlatformsWrapper.instance.platform.DoRequestLogin();
        }

        // On these sub-screens Action2 acts as the back button: pressing plays its press state and
        // releasing clicks it and moves focus to the main-menu button that opens that screen. For
        // example, releasing Action2 on TextSpeed leaves textSpeedButton focused.
        if (activeScreen == Screen.Languages ||
            activeScreen == Screen.Stats ||
            activeScreen == Screen.TextSpeed ||
            activeScreen == Screen.Clear ||
            activeScreen == Screen.LoadNodes ||
            activeScreen == Screen.Brightness)
        {
            if (InputController.instance.WasPressedInput(InputControlType.Action2))
            {
                PressDownOnButton(backButton.gameObject);
            }
            else if (InputController.instance.WasReleasedInput(InputControlType.Action2))
            {
                PressUpOnButton(backButton.gameObject);
                GameObject localBackButton = null;

                switch (activeScreen)
                {
                    case Screen.Languages:
                        localBackButton = languagesButton.gameObject;
                        break;
                    case Screen.Stats:
                        localBackButton = statsButton.gameObject;
                        break;
                    case Screen.TextSpeed:
                        localBackButton = textSpeedButton.gameObject;
                        break;
                    case Screen.Clear:
                        localBackButton = clearButton.gameObject;
                        break;
                    case Screen.LoadNodes:
                        localBackButton = loadNodesButton.gameObject;
                        break;
                    case Screen.Brightness:
                        localBackButton = brightnessButton.gameObject;
                        break;
                }

                if (localBackButton != null)
                {
                    FocusOnButton(currentFocusedButton, false);
                    currentFocusedButton = FocusOnButton(localBackButton, true);
                }
            }
        }
        else if (activeScreen == Screen.WarningChangeLanguage)
        {
            if (InputController.instance.WasReleasedInput(InputControlType.Action2))
            {
                warningChangeLanguage.Hide(0f);
                currentFocusedButton = FocusOnButton(lastLangFocusedItem, true);
            }
        }
        else if (activeScreen == Screen.Credits2)
        {
            if (InputController.instance.WasReleasedInput(InputControlType.Command)
                    || InputController.instance.WasReleasedInput(InputControlType.Action1))
            {
                creditsController.DoHide();
            }
        }

        // Credits paging uses 0 for the previous page and 1 for the next, whether it comes from
        // the bumpers or from the left stick's horizontal direction. Up or down on the stick
        // leaves dir at -1, so nothing happens.
        if (activeScreen == Screen.Credits2)
        {
            if (InputController.instance.WasReleasedInput(InputControlType.LeftBumper))
            {
                creditsController.OnChangeContent(0);
            }

            if (InputController.instance.WasReleasedInput(InputControlType.RightBumper))
            {
                creditsController.OnChangeContent(1);
            }

            if (InputController.instance.WasPressedLeftStick())
            {
                var direction = InputController.instance.WasPressedDirection(true);
                int dir = -1;
                switch (direction)
                {
                    case InputController.Direction.Left:
                        dir = 0;
                        break;
                    case InputController.Direction.Right:
                        dir = 1;
                        break;
                    default:
                        break;
                }
                if (dir != -1)
                {
                    creditsController.OnChangeContent(dir);
                }
            }
        }
        else
        {
            // Any screen except the credits opens the credits on a Command release, even a
            // sub-screen.
            if (InputController.instance.WasReleasedInput(InputControlType.Command))
            {
                creditsController.DoShow();
            }

            // The Stats screen has no stick navigation and keeps its focus unchanged.
            if (InputController.instance.WasPressedLeftStick() && activeScreen != Screen.Stats)
            {
                // On Brightness the stick does not search for a neighbour: left or any other
                // direction picks darker and right picks lighter, and the pick is pressed at once,
                // so every stick press changes the brightness by one step.
                if (activeScreen == Screen.Brightness)
                {
                    GameObject brightnessFocus;
                    switch (InputController.instance.WasPressedDirection(true))
                    {
                        case InputController.Direction.Left:
                            brightnessFocus = darkerButton.gameObject;
                            break;
                        case InputController.Direction.Right:
                            brightnessFocus = lighterButton.gameObject;
                            break;
                        default:
                            brightnessFocus = darkerButton.gameObject;
                            break;
                    }

                    if (currentFocusedButton != null)
                    {
                        FocusOnButton(currentFocusedButton, false);
                    }

                    currentFocusedButton = FocusOnButton(brightnessFocus, true);
                    PressDownOnButton(currentFocusedButton);
                }
                else
                {
                    currentFocusedButton = LookForNextButtonToFocus(activeScreen);
                }
            }

            // Action1 press and release act only on an existing focus, so after a back step the
            // first stick movement is needed to set a focus when none exists.
            if (currentFocusedButton != null)
            {
                if (InputController.instance.WasPressedInput(InputControlType.Action1))
                {
                    PressDownOnButton(currentFocusedButton);
                }
                else if (InputController.instance.WasReleasedInput(InputControlType.Action1) && activeScreen != Screen.Stats)
                {
                    // The click comes before the element lookup because PressUpOnButton may move
                    // currentFocusedButton. For instance, releasing on a language item moves focus
                    // to the warning's accept button, which maps to Unknown, so no screen jump
                    // follows.
                    PressUpOnButton(currentFocusedButton);
                    GameObject nextScreenButton = null;
                    UIElement currentUIElement = GetUIElementForButton(currentFocusedButton);

                    // The main-menu buttons that open a sub-screen jump focus to that screen's
                    // first item. Clear lands on clearNo, while GetDefaultFocusButton would give
                    // clearYes. Stats and Continue are not listed, so they leave focus where it
                    // was.
                    switch (currentUIElement)
                    {
                        case UIElement.Languages:
                            nextScreenButton = englishButton.gameObject;
                            break;
                        case UIElement.TextSpeed:
                            nextScreenButton = slowSpeedButton.gameObject;
                            break;
                        case UIElement.Clear:
                            nextScreenButton = clearNoButton.gameObject;
                            break;
                        case UIElement.LoadNodes:
                            nextScreenButton = puzzleLightButton.gameObject;
                            break;
                        case UIElement.Brightness:
                            nextScreenButton = darkerButton.gameObject;
                            break;
                    }

                    if (nextScreenButton != null)
                    {
                        // In both branches a focused main-menu button keeps its rollover while the
                        // new screen's button is focused; any other focused button is rolled out
                        // first.
                        if (nextScreenButton.GetComponent<ItemMobileButton>() != null)
                        {
                            if (currentFocusedButton == null)
                                return;

                            if (currentFocusedButton.GetComponent<ItemMobileButton>() != null)
                            {

                            }
                            else
                            {
                                FocusOnButton(currentFocusedButton, false);
                            }
                        }
                        else if (nextScreenButton.GetComponent<ItemContentMobile>() != null)
                        {
                            if (currentFocusedButton == null)
                                return;

                            if (currentFocusedButton.GetComponent<ItemMobileButton>() != null)
                            {

                            }
                            else
                            {
                                FocusOnButton(currentFocusedButton, false);
                            }
                        }

                        currentFocusedButton = FocusOnButton(nextScreenButton, true);
                    }
                    else if (currentUIElement == UIElement.ClearNo)
                    {
                        currentFocusedButton = FocusOnButton(clearButton.gameObject, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only ever sets isBlocked to false, and PressUpOnButton calls it before every click, so input
    /// handling stays on after a release.
    /// </summary>
    void BlockInteraction()
    {
        isBlocked = false;
    }

    /// <summary>
    /// Moves focus to the nearest valid button around the current one, or to the screen's default
    /// when nothing is focused. It sets currentFocusedButton itself and returns the same value. The
    /// colliders are only on for the length of this call, which keeps the probe from finding
    /// buttons at any other time.
    /// </summary>
    GameObject LookForNextButtonToFocus(Screen currentScreen)
    {
        GameObject newButton = null;
        EnableButtonColliders(true, currentScreen);

        if (currentFocusedButton != null)
        {
            // The probe starts from the point GetCenterForButton gives for the focused button and
            // asks LookForCollider2D for a neighbouring collider; a null result leaves focus as it
            // was.
            Vector3 lookCenter = GetCenterForButton(currentFocusedButton);
            Collider2D newGO = lookForCollider2D.LookAroundForAPiece(currentFocusedButton.gameObject, lookCenter, true);
            if(newGO != null)
            {
                // A neighbour is normally accepted only if it shares the current button's parent,
                // which keeps focus inside one group of buttons.
                bool validButton = currentFocusedButton.transform.parent.gameObject == newGO.transform.parent.gameObject ;

                // On the main screen, moves onto or away from the Continue button are allowed even
                // though it sits under a different parent.
                bool isNotContinue = GetActiveScreen() == Screen.Main && newGO.gameObject == continueButton.gameObject;
                bool wasContinue = GetActiveScreen() == Screen.Main && currentFocusedButton.gameObject == continueButton.gameObject;

                // On the TextSpeed screen, brightness, speed and social items are accepted despite
                // their different parent.
                if (GetActiveScreen() == Screen.TextSpeed)
                {
                    if(newGO.gameObject.GetComponent<BrightnessChangeButton>() != null)
                    {
                        validButton = true; // (our parent is not the same as his, thus we add this exception, so it can still use these buttons).
                    }
                    else if(newGO.gameObject.GetComponent<ItemMobileSpeed>() != null)
                    {
                        validButton = true; // (our parent is not the same as his, thus we add this exception, so it can still use these buttons).
                    }
                    else if (newGO.gameObject.GetComponent<ItemMobileSocial>() != null)
                    {
                        validButton = true; // (our parent is not the same as his, thus we add this exception, so it can still use these buttons).
                    }
                }

                // Achievement items are taken without checking parent or screen.
                if (newGO.gameObject.GetComponent<ItemMobileCompleteAchievement>() != null)
                {
                    FocusOnButton(currentFocusedButton, false);
                    newButton = newGO.transform.gameObject;
                    currentFocusedButton = FocusOnButton(newButton, true);
                }
                else if (validButton || isNotContinue || wasContinue)
                {
                    // A hit on an object named ContinueButton is ignored off the main screen, so
                    // focus stays put; EnableButtonColliders also switches that collider off
                    // there.
                    if(newGO.name == "ContinueButton" && currentScreen != Screen.Main)
                    {

                    }
                    else
                    {
                        FocusOnButton(currentFocusedButton, false);
                        newButton = newGO.transform.gameObject;
                        currentFocusedButton = FocusOnButton(newButton, true);
                    }                   
                }
            }
        }
        else
        {
            newButton = GetDefaultFocusButton();
            currentFocusedButton = FocusOnButton(newButton, true);
        }

        // Runs on every path, including when nothing is found, so the colliders never stay on
        // after a search.
        EnableButtonColliders(false, currentScreen);

        return currentFocusedButton;
    }

    /// <summary>
    /// Sets every known BoxCollider2D to enable, except that off the main screen the
    /// ContinueButton's collider is always off, and during the language warning the language items'
    /// colliders are always off.
    /// </summary>
    void EnableButtonColliders(bool enable, Screen currentScreen)
    {
        if (boxColliders == null)
            RefreshBoxColliders();

        BoxCollider2D[] boxColliderCopy = boxColliders;
        foreach (BoxCollider2D boxCollider in boxColliderCopy)
        {
            // A collider destroyed since the last search reads as null here. The array is then
            // rebuilt and the whole pass restarts from the beginning, and the return stops this
            // loop from running over the old array.
            if (boxCollider == null)
            {
                RefreshBoxColliders();
                EnableButtonColliders(enable, currentScreen);
                return;
            }
            else if (currentScreen == Screen.WarningChangeLanguage && boxCollider.gameObject.GetComponent<LanguageTextPlugin>() != null)  //ignore the buttons in Languages screen while the warning is present
            {
                boxCollider.enabled = false;
            }
            else if (currentScreen != Screen.Main && boxCollider.name == "ContinueButton")
            {
                boxCollider.enabled = false;
            }
            else
            {
                boxCollider.enabled = enable;
            }
        }
    }

    /// <summary>
    /// The search covers every BoxCollider2D that Unity's FindObjectsOfType returns for the loaded
    /// scenes, not only those under this menu.
    /// </summary>
    void RefreshBoxColliders()
    {
        boxColliders = FindObjectsOfType<BoxCollider2D>();
    }

    /// <summary>
    /// Entry point for callers outside this handler. Main-menu buttons and content items each keep
    /// their own focus slot, so focusing a content item does not clear the main-menu highlight.
    /// Buttons of any other type are ignored.
    /// </summary>
    public void FocusOn(GameObject button)
    {
        if (button.GetComponent<ItemMobileButton>() != null)
        {
            FocusOut(currentMainMenuFocus);
            currentMainMenuFocus = FocusOnButton(button, true);
        }
        else if (button.GetComponent<ItemContentMobile>() != null)
        {
            FocusOut(currentContentMenuFocus);
            currentContentMenuFocus = FocusOnButton(button, true);
        }
    }

    /// <summary>
    /// The argument only decides whether anything happens and through which branch; what is rolled
    /// out in both branches is currentFocusedButton.
    /// </summary>
    public void FocusOut(GameObject button)
    {
        if (button == null)
            return;

        if (button.GetComponent<ItemMobileButton>() != null)
        {
            FocusOnButton(currentFocusedButton, false);
        }
        else if (button.GetComponent<ItemContentMobile>() != null)
        {
            FocusOnButton(currentFocusedButton, false);
        }
    }

    /// <summary>
    /// Plays the rollover or rollout of the first matching component, checked in this order:
    /// main-menu button, content item, continue, brightness, login. It returns the same object, or
    /// null for a null button, so callers can assign the result straight to a focus field. Only
    /// focusing plays the rollover sound, and the last argument rises from 1 for main-menu buttons
    /// to 1.1 for content items and 1.3 for the rest.
    /// </summary>
    public GameObject FocusOnButton(GameObject button, bool focus)
    {
        if (button == null)
            return null;

        if (button.GetComponent<ItemMobileButton>() != null)
        {
            if (focus)
            {
                button.GetComponent<ItemMobileButton>().DoRollOver();
                GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver", 1f, false, 1f);
            }
            else
            {
                button.GetComponent<ItemMobileButton>().DoRollOut();
            }          
        }
        else if (button.GetComponent<ItemContentMobile>() != null)
        {
            if (focus)
            {
                button.GetComponent<ItemContentMobile>().DoRollOver();
                GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver", 1f, false, 1.1f);
            }
            else
            {
                button.GetComponent<ItemContentMobile>().DoRollOut();
            }
        }
        else if(button.GetComponent<ItemContinueMobileButton>() != null)
        {
            // This branch animates the serialized continueButton rather than the component found
            // on the object passed in.
            if (focus)
            {
                continueButton.DoRollOver();
                GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver", 1f, false, 1.3f);
            }
            else
            {
                continueButton.DoRollOut();
            }
        }
        else if (button.GetComponent<BrightnessChangeButton>() != null)
        {
            if (focus)
            {
                button.GetComponent<BrightnessChangeButton>().DoRollOver();
                GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver", 1f, false, 1.3f);
            }
            else
            {
                button.GetComponent<BrightnessChangeButton>().DoRollOut();
            }
        }
        else if (button.GetComponent<LoginMobileButton>() != null)
        {
            if (focus)
            {
                button.GetComponent<LoginMobileButton>().DoRollOver();
                GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver", 1f, false, 1.3f);
            }
            else
            {
                button.GetComponent<LoginMobileButton>().DoRollOut();
            }
        }

        return button.gameObject;
    }

    /// <summary>
    /// Plays the press-down state for confirm input. Content items have no press-down reaction
    /// here. Brightness buttons apply their change on press rather than on release.
    /// </summary>
    public void PressDownOnButton(GameObject button)
    {
        UIElement currentUIElement = GetUIElementForButton(button);
        ItemMobileButton buttonMainMenu;

        if (currentUIElement == UIElement.Continue)
        {
            continueButton.DoPress();
        }
        else if (currentUIElement == UIElement.Back)
        {
            backButton.DoPress();
        }
        else if(currentUIElement == UIElement.Login)
        {
            button.GetComponent<LoginMobileButton>().DoPress();
        }
        else if ((buttonMainMenu = button.GetComponent<ItemMobileButton>()) != null)
        {
            // On the Stats screen, main-menu buttons show no pressed state.
            Screen screen = GetActiveScreen();

            if (screen != Screen.Stats)
                buttonMainMenu.DoPress();
        }
        else if ((button.GetComponent<BrightnessChangeButton>() != null))
        {
            button.GetComponent<BrightnessChangeButton>().DoChange();
        }
    }

    /// <summary>
    /// Performs the click on release. Back also shows the Continue button again, and main-menu
    /// buttons hide it, since they lead into a sub-screen.
    /// </summary>
    void PressUpOnButton(GameObject button)
    {
        BlockInteraction();

        UIElement currentUIElement = GetUIElementForButton(button);
        ItemMobileButton buttonMainMenu;
        ItemContentMobile buttonContent;

        if (currentUIElement == UIElement.Continue)
        {
            continueButton.DoClick();
        }
        else if (currentUIElement == UIElement.Back)
        {
            backButton.DoClick();
            continueButton.Show();
        }
        else if ((buttonMainMenu = button.GetComponent<ItemMobileButton>()) != null)
        {
            buttonMainMenu.DoClick();
            continueButton.Hide();
        }
        else if ((buttonContent = button.GetComponent<ItemContentMobile>()) != null)
        {
            // A warning button runs its own handler, and the NO button is also rolled out. Either
            // way, focus then goes back to the language item chosen before the warning.
            if (button.GetComponent<ItemWarningChangeLanguage>() != null)
            {
                button.GetComponent<ItemWarningChangeLanguage>().OnClick();

                if (button.GetComponent<ItemWarningChangeLanguage>().ID == "NO")
                {
                    FocusOnButton(button, false);                   
                }
                currentFocusedButton = FocusOnButton(lastLangFocusedItem, true);
            }
            else
                buttonContent.DoClick();

            // Releasing a language item remembers it and moves focus to the warning's accept
            // button, which is where the warning screen starts.
            if (button.GetComponent<LanguageTextPlugin>() != null)
            {
                lastLangFocusedItem = button;
                currentFocusedButton = FocusOnButton(acceptWarningLanguageButton.gameObject, true);
            }
        }
    }

    /// <summary>
    /// The button focused when nothing was focused before. Stats, Credits2 and any unlisted screen
    /// give null, so stick input there focuses nothing.
    /// </summary>
    GameObject GetDefaultFocusButton()
    {
        switch (GetActiveScreen())
        {
            case Screen.Languages:
                return englishButton.gameObject;
            case Screen.Stats:
                return null;
            case Screen.TextSpeed:
                return slowSpeedButton.gameObject;
            case Screen.Clear:
                return clearYesButton.gameObject;
            case Screen.LoadNodes:
                return puzzleLightButton.gameObject;
            case Screen.Main:
                return languagesButton.gameObject;
            case Screen.WarningChangeLanguage:
                return acceptWarningLanguageButton.gameObject;
            case Screen.Brightness:
                return darkerButton.gameObject;
            default:
                return null;
        }
    }

    /// <summary>
    /// Gives the point the neighbour probe starts from. Off the main screen it adds half the width
    /// and minus half the height to the position; for a 200 by 80 rect that is (100, -40), the
    /// middle when the pivot is the top-left corner. On Main the added vector is zero, so the probe
    /// starts at the transform position itself.
    /// </summary>
    Vector3 GetCenterForButton(GameObject button)
    {
        RectTransform rectTransform = button.GetComponent<RectTransform>();

        switch (GetActiveScreen())
        {
            case Screen.Main:
                return rectTransform.position + new Vector3(0, 0) * 0.5f;
            case Screen.LoadNodes:
                return rectTransform.position + new Vector3(rectTransform.rect.width, -rectTransform.rect.height) * 0.5f;
            default:
                return rectTransform.position + new Vector3(rectTransform.rect.width, -rectTransform.rect.height) * 0.5f;
        }
    }

    /// <summary>
    /// Checked in a fixed priority, so if the credits and languages screens are both at alpha 1 the
    /// result is Credits2. A screen still fading has an alpha below 1 and does not count yet, so
    /// mid-fade the menu reads as Main.
    /// </summary>
    Screen GetActiveScreen()
    {
        if (credits2Screen.alpha == 1)
        {
            return Screen.Credits2;
        }
        else if (warningChangeLanguageScreen.alpha == 1)
        {
            return Screen.WarningChangeLanguage;
        }
        else if (languagesScreen.alpha == 1)
        {
            return Screen.Languages;
        }
        else if (statsScreen.alpha == 1)
        {
            return Screen.Stats;
        }
        else if (textSpeedScreen.alpha == 1)
        {
            return Screen.TextSpeed;
        }
        else if (clearScreen.alpha == 1)
        {
            return Screen.Clear;
        }
        else if (loadNodesScreen.alpha == 1)
        {
            return Screen.LoadNodes;
        }
        else if (brightnessScreen.alpha == 1)
        {
            return Screen.Brightness;
        }
        else
        {
            return Screen.Main;
        }
    }

    /// <summary>
    /// Compares the object with each serialized reference in turn and returns the first match;
    /// null, and anything not listed, give Unknown.
    /// </summary>
    UIElement GetUIElementForButton(GameObject button)
    {
        if (button == null)
        {
            return UIElement.Unknown;
        }
        else if (button == continueButton.gameObject)
        {
            return UIElement.Continue;
        }
        else if (button == languagesButton.gameObject)
        {
            return UIElement.Languages;
        }
        else if (button == englishButton.gameObject)
        {
            return UIElement.English;
        }
        else if (button == catalanButton.gameObject)
        {
            return UIElement.Catalan;
        }
        else if (button == spanishButton.gameObject)
        {
            return UIElement.Spanish;
        }
        else if (button == japaneseButton.gameObject)
        {
            return UIElement.Japanese;
        }
        else if (button == southKoreanButton.gameObject)
        {
            return UIElement.SouthKorean;
        }
        else if (button == portugueseButton.gameObject)
        {
            return UIElement.Portuguese;
        }
        else if (button == russianButton.gameObject)
        {
            return UIElement.Russian;
        }
        else if (button == chineseButton.gameObject)
        {
            return UIElement.Chinese;
        }
        else if (button == statsButton.gameObject)
        {
            return UIElement.Stats;
        }
        else if (button == textSpeedButton.gameObject)
        {
            return UIElement.TextSpeed;
        }
        else if (button == slowSpeedButton.gameObject)
        {
            return UIElement.TextSpeedSlow;
        }
        else if (button == normalSpeedButton.gameObject)
        {
            return UIElement.TextSpeedNormal;
        }
        else if (button == fastSpeedButton.gameObject)
        {
            return UIElement.TextSpeedFast;
        }
        else if (button == clearButton.gameObject)
        {
            return UIElement.Clear;
        }
        else if (button == clearYesButton.gameObject)
        {
            return UIElement.ClearYes;
        }
        else if (button == clearNoButton.gameObject)
        {
            return UIElement.ClearNo;
        }
        else if (button == loadNodesButton.gameObject)
        {
            return UIElement.LoadNodes;
        }
        else if (button == puzzleLightButton.gameObject)
        {
            return UIElement.PuzzleLight;
        }
        else if (button == puzzlePlateButton.gameObject)
        {
            return UIElement.PuzzlePlate;
        }
        else if (button == puzzleBooksButton.gameObject)
        {
            return UIElement.PuzzleBooks;
        }
        else if (button == puzzleWallButton.gameObject)
        {
            return UIElement.PuzzleWall;
        }
        else if (button == puzzleMatryoshkaButton.gameObject)
        {
            return UIElement.PuzzleMatryoshka;
        }
        else if (button == puzzleFountainButton.gameObject)
        {
            return UIElement.PuzzleFountain;
        }
        else if (button == puzzleShaturangaButton.gameObject)
        {
            return UIElement.PuzzleShaturanga;
        }
        else if (button == puzzleMirrorsButton.gameObject)
        {
            return UIElement.PuzzleMirrors;
        }
        else if (button == puzzleCryptexButton.gameObject)
        {
            return UIElement.PuzzleCryptex;
        }
        else if (button == backButton.gameObject)
        {
            return UIElement.Back;
        }
        else if (button == darkerButton.gameObject)
        {
            return UIElement.DarkerBrightness;
        }
        else if (button == lighterButton.gameObject)
        {
            return UIElement.LighterBrightness;
        }
        else if (button == brightnessButton.gameObject)
        {
            return UIElement.Brightness;
        }
        else if(button == loginButton.gameObject)
        {
            return UIElement.Login;
        }
        else
        {
            return UIElement.Unknown;
        }
    }
}
