/*
 * Routes gamepad input to the chat screen and to the panels layered over it. Each frame while the
 * chat screen is active, Update reads a stored permission flag once from the Yarn variable
 * storage. HandleInput then checks which overlay is showing and turns button presses, releases and
 * stick moves into calls on the screen's button components. Left/right focus is kept in
 * currentFocusedButton and moved with the GetButtonAt helpers according to how many chat choice
 * buttons exist, while a single hover image is moved onto the focused button and faded with
 * DOTween. Event listeners are added in Start and removed in OnDestroy; the show-controls event
 * sets the permission flag and writes it back to the variable storage.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using InControl;

public class ChatScreenInputHandler : MonoBehaviour {

    [Header("Screens")]
    public GameObject chatScreen;
    public GameObject bondingScreen;
    public GameObject inventoryPanelScreen;
    public GameObject itemDescriptionScreen;
    public GameObject disconnectScreen;
    public WarningChatController warningChatController;

    [Header("Logic Components")]
	public InputButtonsController buttonsController;
    public BondingController bondingController;
    public  LoopVerticalScrollRect chatScroll;
    public InventoryLoopVerticalScrollRect inventoryScroll;
    public ItemDescriptionController itemDescriptionController;

	[Header("Rollover buttons")]
    public InputButtonScript chatLeftButton;
    public InputButtonScript chatCenterButton;
    public InputButtonScript chatRightButton;
	public ShowInterlude bondingButton;
    public TimerToggleButton stayButton;
    public SaveDisconnectButton powerButton;
    public Image chatHoverButton;
    public DisconnectButton disconnectOkButton;
    public DisconnectButton disconnectCancelButton;
    public Image disconnectHoverButton;

    [Header("Independent buttons")]
    public SendButtonScript sendButton;
    public TabButtonsScript showChatPanelButton;
    public TabButtonsScript showInventoryPanelButton;
    public FastForwardButtonController fastForwardButton;

    /// <summary>
    /// Button GameObject that currently has focus on the chat or disconnect screen; null means
    /// nothing is focused, and the next direction press then picks a starting button through
    /// GetDefaultFocusButton.
    /// </summary>
    private GameObject currentFocusedButton;
    private bool debug;

    /// <summary>
    /// Whether the left-stick click may toggle the controls hint; set by OnXboxShowChatControls and
    /// read back once from the Yarn variable $CanShowXboxInfoInChat in Update.
    /// </summary>
    public bool isPreviouslyAllowed;

    /// <summary>
    /// Becomes true on the first frame the FlowController's variable storage exists, so the stored
    /// flag is read only once per Start.
    /// </summary>
    public bool isFlowControllerReady;


    /// <summary>
    /// Neighbour finder taken from this same GameObject, used to step the inventory selection to an
    /// adjacent item's collider.
    /// </summary>
    private LookForCollider2D lookForCollider2D;
    /// <summary>
    /// Inventory item GameObject currently selected with the stick; null until the first stick
    /// press, which selects the scroll's first item.
    /// </summary>
    private GameObject currentItem;
    private RectTransform hoverRectTransform;

    /// <summary>
    /// Set while Action1 is held on a focused chat button, so the stick cannot move focus between
    /// press-down and release and the release reaches the same button; it also makes Action2
    /// presses be ignored.
    /// </summary>
    private bool isLeftStickBlocked;

    /// <summary>
    /// Multiplier for right-stick scrolling; the per-frame delta is stick value × this ×
    /// Time.deltaTime, e.g. 0.5 × 100 × 0.02 = 1.
    /// </summary>
    public float chatStickMovementSpeed = 100f;
    // Use this for initialization
    void Start () {       
        currentFocusedButton = null;
        isFlowControllerReady = false;
        isLeftStickBlocked = false;
        lookForCollider2D = this.GetComponent<LookForCollider2D>();
        currentItem = null;
        hoverRectTransform = chatHoverButton.gameObject.GetComponent<RectTransform>();

        DoRegisterEvents();
    }

    /// <summary>
    /// Removes the listeners added in Start so events are not delivered to a destroyed component.
    /// </summary>
    void OnDestroy(){
        DoUnRegisterEvents();
    }



    #region PUBSUB

    /// <summary>
    /// Each listener added here has a matching RemoveListener in DoUnRegisterEvents.
    /// </summary>
    void DoRegisterEvents () {
        EventManager.Instance.AddListener<XboxShowChatControls>(OnXboxShowChatControls);
        EventManager.Instance.AddListener<XboxHideChatControlsEvent>(OnXboxHideChatControlsEvent);
        EventManager.Instance.AddListener<FeedbackShowEvent>(OnFeedbackShowEvent);
    }

    void DoUnRegisterEvents () {
        // Skips removal when the EventManager instance is already gone, as can happen when objects
        // are destroyed in any order.
        if(EventManager.Instance!= null) {
            EventManager.Instance.RemoveListener<XboxShowChatControls>(OnXboxShowChatControls);
            EventManager.Instance.RemoveListener<XboxHideChatControlsEvent>(OnXboxHideChatControlsEvent);
            EventManager.Instance.RemoveListener<FeedbackShowEvent>(OnFeedbackShowEvent);
        }
    }


    /// <summary>
    /// Resizes the chat hover highlight to match the choice buttons: 70 wide when the feedback has
    /// exactly three texts and 78 wide for any other count, always 30 high. For example, two texts
    /// give 78×30. The width check only avoids reassigning an unchanged size.
    /// </summary>
    void OnFeedbackShowEvent(FeedbackShowEvent e){
        FeedbackModel model = e.feedbackModel;
       

        int totalLengthButton = model.feedbackTexts.Count;


        if (totalLengthButton == 3) {
            if (hoverRectTransform.sizeDelta.x != 70f) {
                hoverRectTransform.sizeDelta = new Vector2(70f, 30f);
            } 
        } else {
            if (hoverRectTransform.sizeDelta.x != 78f) {
                hoverRectTransform.sizeDelta = new Vector2(78f, 30f);
            }
        }
    }

    void OnXboxHideChatControlsEvent(XboxHideChatControlsEvent e){

    }

    /// <summary>
    /// Records that the hint may be toggled and stores the flag in the Yarn variable storage, so
    /// Update can restore it after this component starts again.
    /// </summary>
    void OnXboxShowChatControls(XboxShowChatControls e){
        isPreviouslyAllowed = true;
        FlowController.instance.variableStorage.SetValue("$CanShowXboxInfoInChat", new Yarn.Value(true));
    }


    #endregion


    // Update is called once per frame
    public void Update () {
		// Nothing runs while the chat screen is hidden, so HandleInput always runs with chatScreen
		// active beneath any overlay.
		if(!chatScreen.activeSelf){
			return;
		}


        // Reads the stored permission once, on the first frame the variable storage exists; later
        // changes arrive through OnXboxShowChatControls.
        if (!isFlowControllerReady && FlowController.instance.variableStorage != null) {
            isFlowControllerReady = true;
            isPreviouslyAllowed = FlowController.instance.variableStorage.GetValue("$CanShowXboxInfoInChat").AsBool;
        }

        HandleInput();

    }

    /// <summary>
    /// Moves the hover image onto button when focus is true and returns the button so callers can
    /// store it as the new focus. Returns null for a missing or inactive button, when neither the
    /// disconnect nor the chat screen is active, or on the chat screen when there are no choice
    /// buttons. The disconnect screen is checked before chat. On the chat screen the select sound
    /// plays even when focus is false, as in the unfocus calls made before each focus change.
    /// </summary>
    public GameObject FocusOnButton(GameObject button, bool focus) {
        if (button == null || button.activeSelf == false) {
            return null;
        }

        Image hoverFront = null;

        if(disconnectScreen.activeSelf){
            hoverFront = disconnectHoverButton;
        }else if (chatScreen.activeSelf) {
            if (buttonsController.totalButtons== 0){
                return null;
            }
            hoverFront = chatHoverButton;
            GeneralAudioHolder.instance.PlayEffect("itemMenu_Select", 0.27f,false,1.1f);
        }
        else {
            return null;
        }

      
        if (focus && hoverFront != null) {
            // One hover image per screen is shared by all its buttons and is placed at the focused
            // button's world position.
            hoverFront.transform.position = button.transform.position;          
            ShowHover(hoverFront);
        } 
        return button.gameObject;
    }

    /// <summary>
    /// Sends press-down only to the three chat choices and the send button; disconnect buttons and
    /// Unknown get nothing here, and their action fires on release through PressUpOnElement.
    /// </summary>
    public void PressDownOnButton(GameObject button){
        UIElement element = GetUIElementForButton(button);

        switch (element) {
            case UIElement.ChatLeft:
                chatLeftButton.ButtonDown();
                break;
            case UIElement.ChatRight:
                chatRightButton.ButtonDown();
                break;
            case UIElement.ChatCenter:
                chatCenterButton.ButtonDown();
                break;
            case UIElement.SendChat:
                sendButton.SendButtonDown();
                break;
        }

    }

    /// <summary>
    /// Activates the hover object before fading its alpha to 1 over 0.3 seconds.
    /// </summary>
    public void ShowHover(Image hover) {
        EnableHover(hover);
        hover.DOFade( 1f, 0.3f);
    }

    /// <summary>
    /// Fades out the hover belonging to the active screen; when the 0.3 second tween completes,
    /// DisableHover deactivates both hover images.
    /// </summary>
    public void HideHover() {
        Image hoverFront = null;

        if (disconnectScreen.activeSelf) {
            hoverFront = disconnectHoverButton;

        } else {
            hoverFront = chatHoverButton;
        }

        hoverFront.DOFade( 0f, 0.3f).OnComplete(DisableHover);

    }

    /// <summary>
    /// Handles one frame of controller input in two stages: first the controls-hint toggle, then
    /// one screen block chosen in priority order (warning shown, item description, bonding,
    /// disconnect, inventory, chat). Because chatScreen stays active under the other panels, the
    /// chat block must stay last or it would also react while an overlay is open.
    /// </summary>
    private void HandleInput() {

        // The hint toggle applies only when allowed and the inventory is closed. A left-stick
        // click queues the opposite of the warning's current state; otherwise a release of any
        // listed face, d-pad or menu button queues a hide. The else-if keeps a stick click from
        // also triggering the hide in the same frame.
        if (isPreviouslyAllowed && inventoryPanelScreen.activeSelf == false && chatScreen.activeSelf) {
            if (InputController.instance.WasReleasedInput(InputControlType.LeftStickButton)) {
                Debug.Log("[ChatScreenInputHandler] LeftStickPressed!, warningChatController.isShown " + warningChatController.isShown);

                if (warningChatController.isShown) {
                    EventManager.Instance.QueueEvent(new XboxHideChatControlsEvent());

                } else {
                    EventManager.Instance.QueueEvent(new XboxShowChatControls());

                }
            }else if (InputController.instance.WasReleasedInput(InputControlType.Action1)
                || InputController.instance.WasReleasedInput(InputControlType.Action2)
                || InputController.instance.WasReleasedInput(InputControlType.Action3)
                || InputController.instance.WasReleasedInput(InputControlType.Action4)
                || InputController.instance.WasReleasedInput(InputControlType.DPadLeft)
                || InputController.instance.WasReleasedInput(InputControlType.DPadRight)
                || InputController.instance.WasReleasedInput(InputControlType.DPadUp)
                || InputController.instance.WasReleasedInput(InputControlType.DPadDown)
                || InputController.instance.WasReleasedInput(InputControlType.Menu)
                || InputController.instance.WasReleasedInput(InputControlType.Command)
                || InputController.instance.WasReleasedInput(InputControlType.Options)
                || InputController.instance.WasReleasedInput(InputControlType.Start)) {

                EventManager.Instance.QueueEvent(new XboxHideChatControlsEvent());
            }          
        }

        // While the warning is shown, all other input is swallowed for this frame.
        if (warningChatController.isShown) {

            return;
        } else if (itemDescriptionScreen.activeSelf){
            // DESCRPCION ITEM 

            if (InputController.instance.WasReleasedInput(InputControlType.Action1)) {

                // Action1 closes the item description.
                PressUpOnElement(UIElement.CloseItemDescription);
            }

        } else if (bondingScreen.activeSelf) {
            // BONDING

            if (InputController.instance.WasReleasedInput(InputControlType.Action1) || InputController.instance.WasReleasedInput(InputControlType.Action4)) {

                // Action1 or Action4 closes the bonding panel.
                PressUpOnElement(UIElement.CloseBonding);
            }

        } else if (disconnectScreen.activeSelf) {
            // DESCONTECT
            if (InputController.instance != null) {

                // MOVEMENT PANEL INPUT
                if (isLeftStickBlocked == false) {

                    GameObject buttonToFocus = null;

                    InputController.Direction directionNormal = InputController.instance.WasPressedDirection(true);

                    if (directionNormal != InputController.Direction.None && currentFocusedButton == null) {
                        buttonToFocus = GetDefaultFocusButton(directionNormal);

                    } else {

                        switch (directionNormal) {
                            case InputController.Direction.Left:
                                buttonToFocus = GetButtonAtLeftFrom(currentFocusedButton);
                                break;
                            case InputController.Direction.Right:
                                buttonToFocus = GetButtonAtRightFrom(currentFocusedButton);
                                break;

                        }

                    }

                    if (buttonToFocus != null) {
                        // The old focus is passed with focus false first; that call only returns
                        // it and leaves the shared hover alone, which the next call then moves to
                        // the new button.
                        FocusOnButton(currentFocusedButton, false);
                        currentFocusedButton = FocusOnButton(buttonToFocus, true);

                    }
                }

                // Action1 confirms the focused button through PressUpOnButton (with nothing
                // focused, null maps to Unknown and nothing happens). The hover is then switched
                // off at once rather than faded, and focus is cleared so the next visit starts
                // from a default.
                if (InputController.instance.WasReleasedInput(InputControlType.Action1)) {
                    PressUpOnButton(currentFocusedButton);
                    FocusOnButton(currentFocusedButton, false);
                    disconnectHoverButton.gameObject.SetActive(false);
                    currentFocusedButton = null;

                }
                if (InputController.instance.WasReleasedInput(InputControlType.Menu) ||
                    InputController.instance.WasReleasedInput(InputControlType.Options) ||
                    InputController.instance.WasReleasedInput(InputControlType.Start) ||
                    InputController.instance.WasReleasedInput(InputControlType.Command)) {

                    // Menu-type buttons cancel the dialog the same way as the Cancel button.
                    PressUpOnElement(UIElement.CloseDisconnect);
                    disconnectHoverButton.gameObject.SetActive(false);
                    currentFocusedButton = null;
                }
            }
        } else if (inventoryPanelScreen.activeSelf) {
            // INVENTARIO CONTENT


            if (InputController.instance.WasPressedLeftStick()) {
                GameObject itemToCheck = inventoryScroll.GetFirstItem();
                InventoryItemIndexCallback item = itemToCheck.GetComponent<InventoryItemIndexCallback>();
                if(currentItem!= null) {


                    Vector3 pos = currentItem.transform.position;
                    Collider2D col = lookForCollider2D.LookAroundForAPiece(currentItem.gameObject, pos, true);

                    if (col != null) {
                        currentItem.GetComponent<InventoryItemIndexCallback>().DoUnSelected();

                        itemToCheck = col.gameObject;
                        item = itemToCheck.GetComponent<InventoryItemIndexCallback>();

                        currentItem = itemToCheck;
                        item.DoSelected();
                    }
                }else {
                    itemToCheck = inventoryScroll.GetFirstItem();
                    item = itemToCheck.GetComponent<InventoryItemIndexCallback>();

                    currentItem = itemToCheck;
                    item.DoSelected();
                }


            }


            // The right stick's Y axis scrolls the inventory list with the same speed formula as
            // the chat scroll.
            float horizontalTotal = InputController.instance.GetValueForInput(InputControlType.RightStickY);
            if (horizontalTotal != 0f) {

                float delta = horizontalTotal * chatStickMovementSpeed * Time.deltaTime;

                inventoryScroll.DoManualScroll(delta);
            }


            // Action1 activates the selected item only once something has been selected.
            if (InputController.instance.WasReleasedInput(InputControlType.Action1) && currentItem != null) {

                currentItem.GetComponent<InventoryItemIndexCallback>().ItemButtonPressed();
            }

            if (InputController.instance.WasReleasedInput(InputControlType.Menu)) {
                // Opening the disconnect dialog also drops chat focus so navigation restarts from
                // a default there.
                PressUpOnElement(UIElement.OpenDisconnect);
                FocusOnButton(currentFocusedButton, false);
                currentFocusedButton = null;
            }
            if (InputController.instance.WasReleasedInput(InputControlType.Command) || InputController.instance.WasReleasedInput(InputControlType.Options) || InputController.instance.WasReleasedInput(InputControlType.Start)) {
                PressUpOnElement(UIElement.OpenDisconnect);
                FocusOnButton(currentFocusedButton, false);
                currentFocusedButton = null;


            }

            if (InputController.instance.WasReleasedInput(InputControlType.LeftBumper)) {

                // LeftBumper switches back to the chat tab.
                PressUpOnElement(UIElement.ShowChatPanel);

            }



        }else if (chatScreen.activeSelf) {
            // CHAT CONTENT
            
            GameObject buttonToFocus = null;

            if (InputController.instance != null) {

                // MOVEMENT PANEL INPUT
                if (isLeftStickBlocked == false) {

                    // Same focus scheme as the disconnect screen, but targets depend on
                    // buttonsController.totalButtons; see GetButtonAtLeftFrom and
                    // GetButtonAtRightFrom.
                    InputController.Direction directionNormal = InputController.instance.WasPressedDirection(true);

                    if (directionNormal != InputController.Direction.None && currentFocusedButton == null) {
                        buttonToFocus = GetDefaultFocusButton(directionNormal);

                    } else {
                     
                        switch (directionNormal) {
                            case InputController.Direction.Left:
                                buttonToFocus = GetButtonAtLeftFrom(currentFocusedButton);
                                break;
                            case InputController.Direction.Right:
                                buttonToFocus = GetButtonAtRightFrom(currentFocusedButton);
                                break;

                        }

                    }

                    if (buttonToFocus != null) {
                        FocusOnButton(currentFocusedButton, false);
                            currentFocusedButton = FocusOnButton(buttonToFocus, true);

                    }
                }

                // RightBumper switches to the inventory tab. Only when it was not released this
                // frame does an Action2 release finish a fast-forward, by clicking and then
                // releasing the fast-forward button.
                if (InputController.instance.WasReleasedInput(InputControlType.RightBumper)) {

                    PressUpOnElement(UIElement.ShowInventoryPanel);

                }
                else if (InputController.instance.WasReleasedInput(InputControlType.Action2) && fastForwardButton.isButtonActive()) {

                    fastForwardButton.OnClickFastForward();
                    fastForwardButton.DoRelease();
                }

                // Action2 press starts the fast-forward press when that button is active,
                // otherwise it sends the chat; it is ignored while Action1 is held on a choice.
                // Focus is cleared either way.
                if (InputController.instance.WasPressedInput(InputControlType.Action2)) {

                    if (isLeftStickBlocked == false) {
                        if (fastForwardButton.isButtonActive()) {
                            fastForwardButton.DoPress();

                        } else {
                            PressUpOnElement(UIElement.SendChat);
                        }

                        currentFocusedButton = null;
                    }
                }

                if (InputController.instance.WasReleasedInput(InputControlType.Action3) ) {

                    PressUpOnElement(UIElement.StayToggle);
                }

                if (InputController.instance.WasReleasedInput(InputControlType.Action4) ) {

                    PressUpOnElement(UIElement.OpenBonding);
                }

                // Menu, Options, Start and, below, Command all open the disconnect dialog and
                // clear chat focus.
                if (InputController.instance.WasReleasedInput(InputControlType.Menu) || InputController.instance.WasReleasedInput(InputControlType.Options) || InputController.instance.WasReleasedInput(InputControlType.Start)) {
                    PressUpOnElement(UIElement.OpenDisconnect);
                    FocusOnButton(currentFocusedButton, false);
                    currentFocusedButton = null;
                }

                if (InputController.instance.WasReleasedInput(InputControlType.Command)) {
                    PressUpOnElement(UIElement.OpenDisconnect);
                    FocusOnButton(currentFocusedButton, false);
                    currentFocusedButton = null;
                }



                // Action1 press and release are split: press-down blocks stick navigation and
                // release unblocks it, so the ButtonUp goes to the same button that got
                // ButtonDown.
                if (currentFocusedButton != null) {

                    if (InputController.instance.WasPressedInput(InputControlType.Action1)) {

                        PressDownOnButton(currentFocusedButton);
                        isLeftStickBlocked = true;


                    } else if (InputController.instance.WasReleasedInput(InputControlType.Action1)) {

                        PressUpOnButton(currentFocusedButton);
                        isLeftStickBlocked = false;

                    }  

                }

             
                // The right stick's Y value becomes a scroll delta, e.g. -1 × 100 × 0.016 = -1.6
                // for one frame.
                float verticalTotal = InputController.instance.GetValueForInput(InputControlType.RightStickY);
                  if (verticalTotal != 0f) {

                    float delta = verticalTotal * chatStickMovementSpeed * Time.deltaTime;
                    chatScroll.DoManualScroll(delta);
                }

               
            }

        }


    }



    /// <summary>
    /// Release path for a focused button: only the chat choices and disconnect OK/Cancel map to an
    /// element; anything else becomes Unknown and is ignored by PressUpOnElement.
    /// </summary>
    private void PressUpOnButton(GameObject button){

        UIElement element = GetUIElementForButton(button);
        PressUpOnElement(element);
    }

    /// <summary>
    /// Turns a logical UIElement into the call on the matching component; values with no case, such
    /// as Unknown, do nothing.
    /// </summary>
    void PressUpOnElement(UIElement element) {
        switch (element) {
            case UIElement.ChatLeft:
                chatLeftButton.ButtonUp(false);
                break;
            case UIElement.ChatRight:
                chatRightButton.ButtonUp(false);
                break;
            case UIElement.ChatCenter:
                chatCenterButton.ButtonUp(false);
                break;
            case UIElement.OpenBonding:
                bondingController.ShowBonding();

                break;
            case UIElement.CloseBonding:
                bondingController.HideBonding();

                break;
            case UIElement.StayToggle:
                stayButton.TimerPressed();

                break;
            case UIElement.OpenDisconnect:
                powerButton.SaveDisconnectButtonPressed();
                break;
            case UIElement.CloseDisconnect:
                disconnectCancelButton.DoClick();
                break;
            case UIElement.OkDisconnect:
                disconnectOkButton.DoClick();
                break;
            case UIElement.SendChat:
                sendButton.SendButtonUp(false);

                break;
            case UIElement.CloseItemDescription:
                itemDescriptionController.HideDescription();
                break;
            case UIElement.ShowChatPanel:
                showChatPanelButton.ChatButtonPressed();
                break;
            case UIElement.ShowInventoryPanel:

                // The inventory tab is triggered only while its button component is active and
                // enabled.
                if (showInventoryPanelButton.isActiveAndEnabled) {
                    showInventoryPanelButton.InventoryButtonPressed();
                }
                break;
            case UIElement.FastForwardText:

                fastForwardButton.OnClickFastForward();
                break;

        }

    }

    /// <summary>
    /// Chooses the first button to focus by asking the neighbour helpers about a fixed starting
    /// button. On the chat screen with three buttons, Right gives the right choice and Left the
    /// left one; with one button both give Center; with zero both give null.
    /// </summary>
    GameObject GetDefaultFocusButton(InputController.Direction direction){

        if (disconnectScreen.activeSelf) {
            if (direction == InputController.Direction.Right) {
                return GetButtonAtRightFrom(disconnectOkButton.gameObject);
            } else {
                return GetButtonAtLeftFrom(disconnectCancelButton.gameObject);
            }

        } else if (chatScreen.activeSelf) {
            if (direction == InputController.Direction.Right) {
                return GetButtonAtRightFrom(chatCenterButton.gameObject);
            } else {
                return GetButtonAtLeftFrom(chatCenterButton.gameObject);
            }
        }
        return null;

    }

    /// <summary>
    /// On the disconnect screen the left neighbour is always OK. On the chat screen one button
    /// gives Center; with two, both Right and Center lead to Left; with three, Right leads to
    /// Center and Center to Left. Left itself, Unknown or any other count gives null, so focus
    /// stays where it is.
    /// </summary>
    GameObject GetButtonAtLeftFrom(GameObject button){
        UIElement element = GetUIElementForButton(button);

        if (disconnectScreen.activeSelf ) {
            return disconnectOkButton.gameObject;
        } else if (chatScreen.activeSelf) {

            if (buttonsController.totalButtons == 1) {
                return chatCenterButton.gameObject;
            }

            if (element == UIElement.ChatRight) { 
                if (buttonsController.totalButtons == 2) {
                    return chatLeftButton.gameObject;
                } else if (buttonsController.totalButtons == 3) {
                    return chatCenterButton.gameObject;
                }

                return null;
            } else if (element == UIElement.ChatCenter){ 

                if (buttonsController.totalButtons == 2) {
                    return chatLeftButton.gameObject;
                } else if (buttonsController.totalButtons == 3) {
                    return chatLeftButton.gameObject;
                }

                return null;
            } else {

                return null;
            }

        }


        return null;
    }

    /// <summary>
    /// On the disconnect screen the right neighbour is always Cancel. On the chat screen one button
    /// gives Center; Left leads to Center with three buttons or to Right with two; Center leads to
    /// Right with two or three. Right itself, Unknown or any other count gives null.
    /// </summary>
    GameObject GetButtonAtRightFrom(GameObject button){
		UIElement element = GetUIElementForButton(button);

        if (disconnectScreen.activeSelf) {
            return disconnectCancelButton.gameObject;
        } else if (chatScreen.activeSelf) {

            if (buttonsController.totalButtons == 1) {
                return chatCenterButton.gameObject;
            }

            if (element == UIElement.ChatLeft) {
                Debug.Log(">>>>> element == ChatLeft");
                if (buttonsController.totalButtons == 3) {
                    return chatCenterButton.gameObject;
                }else if (buttonsController.totalButtons == 2) {
                    return chatRightButton.gameObject;
                }

                return null;
            } else if (element == UIElement.ChatCenter){ 

                if (buttonsController.totalButtons == 3) {
                    return chatRightButton.gameObject;
                } else if (buttonsController.totalButtons == 2) {
                    return chatRightButton.gameObject;
                }

                return null;
            } else {

                return null;
            }
        }

        return null;
	}

	/// <summary>
	/// Identifies button by reference against the five known GameObjects; null and any other object
	/// give Unknown.
	/// </summary>
	UIElement GetUIElementForButton(GameObject button){ 

		if (button == null) {
			return UIElement.Unknown;
		} else if (button == chatLeftButton.gameObject) {
			return UIElement.ChatLeft;
		} else if (button == chatRightButton.gameObject) {
			return UIElement.ChatRight;
		} else if (button == chatCenterButton.gameObject) {
			return UIElement.ChatCenter;

        } else if (button == disconnectOkButton.gameObject) {
            return UIElement.OkDisconnect;
        } else if (button == disconnectCancelButton.gameObject) {
            return UIElement.CloseDisconnect;
        }


        return UIElement.Unknown;
	}

    void EnableHover(Image hover) {
        hover.gameObject.SetActive( true );
    }

    /// <summary>
    /// Runs as the fade-out completion callback and deactivates both hover images, not only the one
    /// that faded.
    /// </summary>
    void DisableHover() {
        chatHoverButton.gameObject.SetActive(false);
        disconnectHoverButton.gameObject.SetActive(false);

    }

    /// <summary>
    /// Logical controls that raw button input is mapped onto before being dispatched by
    /// PressDownOnButton and PressUpOnElement.
    /// </summary>
    private enum UIElement {
        Unknown,
        ChatLeft,
        ChatCenter,
        ChatRight,
        SendChat,
        ShowChatPanel,
        ShowInventoryPanel,
        OpenBonding,
        CloseBonding,
        StayToggle,
        CloseItemDescription,
        OpenDisconnect,
        CloseDisconnect,
        OkDisconnect,
        FastForwardText
    }

}
