/*
 * Animates one start-menu entry through resting, hovered and selected looks, and reports hover and
 * click to StartMenuController. Awake stores the resting sprites and text colors. Start finds an
 * optional StartMenuChilds, reads the text and icon x positions, derives indented ones, sizes the
 * selected background and suffixes each tween ID with itemID. Selecting swaps backgrounds, colors
 * the text, plays a sound and slides text and icon to the indent; Unselected kills those tweens
 * and slides back. The Do methods do nothing while selected, and the Force methods change visuals
 * without notifying the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class ItemButton : MonoBehaviour {
	/// <summary>
	/// Targets for PositionElements: NORMAL returns text and icon to the x positions read in
	/// Initialize, and INDENTED moves them right by the padding.
	/// </summary>
	private enum Position{
		NORMAL,
		INDENTED
	}


	/// <summary>
	/// Converted to colors in PreInitialize; the active color marks selected text, and the inactive
	/// one every other state.
	/// </summary>
	private string activeColorTextString = "#125012";
	private string inactiveColorTextString = "#33E333";
	
	public Image iconImage;
	public Image imageBackgroundDefault;
	public Image imageBackgroundSelected;
	/// <summary>
	/// -1 keeps the selected background's own width; any other value replaces that width in
	/// Initialize.
	/// </summary>
	public int backgroundSize = -1;
	public Sprite iconImageRollOver;
	public Sprite imageBackgroundRollOverSprite;
	public Text buttonText;
	public bool hasIcon = true;
	public bool hasButton = true;
	/// <summary>
	/// When false, DoClick and ForceClick return without selecting.
	/// </summary>
	public bool isClicable = true;
	/// <summary>
	/// When false, Initialize only dims the button; it stays clickable unless isClicable is also
	/// false.
	/// </summary>
	public bool isActive = true;
	public bool hasText = true;
	public bool hasBackgroundImage = true;

	public StartMenuItemID itemID;

	/// <summary>
	/// Overwritten in Initialize by whether a StartMenuChilds component is present.
	/// </summary>
	public bool hasChilds;
	public int level;

	public bool isLanguageItem;

	private Sprite iconImageRollOut;
	private Sprite imageBackgroundRollOutSprite;
	private Color activeColorText;
	private Color inactiveColorText;
	private StartMenuChilds menuChilds;
	protected int indentedPositionText;
	private int indentedPositionIcon;
	private int normalPositionText;
	private int normalPositionIcon;

	/// <summary>
	/// Tween IDs; Initialize appends itemID, so each button kills only its own tweens.
	/// </summary>
	private string BUTTON_TWEEN = "BUTTON_TWEEN";
	private string BACKGROUND_TWEEN = "BACKGROUND_TWEEN";
	private string TEXT_TWEEN = "TEXT_TWEEN";
	private string ICON_TWEEN = "ICON_TWEEN";
	private float DURATION;
	private int showPosition;
	private int hidePosition;

    private float widthInitialBackground;
    private float heightInitialBackground;
    


    /// <summary>
    /// Set by Selected and cleared by Unselected; while true, DoRollOver, DoRollOut, DoClick and
    /// ForceClick do nothing.
    /// </summary>
    private bool isSelected;

	/// <summary>
	/// Default background color at alpha 0, where the roll-over fade-in starts.
	/// </summary>
	private Color noAlphaImageRollOver;

	//////////////////////////////////////////
	////////////// INITIALIZERS //////////////
	//////////////////////////////////////////

	void Awake () {
		this.PreInitialize ();
	}

	void Start () {
		this.Initialize ();
	}
	
	void OnDestroy () {
	}

	protected void PreInitialize () {
		this.activeColorText = HexUtility.hexToColor (activeColorTextString);
		this.inactiveColorText = HexUtility.hexToColor (inactiveColorTextString);
		this.DURATION = 0.35f;

		if (iconImage != null) {
			iconImageRollOut = iconImage.sprite;
		}
		this.showPosition = 245;
		// ShowAnimate slides from x 225 to 245, a 20-unit move.
		this.hidePosition = this.showPosition - 20;
		// With hasBackgroundImage true, imageBackgroundDefault must be assigned; its current
		// sprite becomes the resting sprite.
		if (hasBackgroundImage == true) {
			imageBackgroundRollOutSprite = imageBackgroundDefault.sprite;
			noAlphaImageRollOver = new Color (imageBackgroundDefault.color.r, imageBackgroundDefault.color.g, imageBackgroundDefault.color.b, 0);
		}
		if (this.hasText == true) {
			this.buttonText.color = inactiveColorText; 
		}

	}

	protected void Initialize () {
		// A StartMenuChilds on the same object makes this a parent entry, and its children are set
		// up now.
		StartMenuChilds childs = this.gameObject.GetComponent<StartMenuChilds>();
		if (childs != null){
			hasChilds = true;
			menuChilds = childs;
			childs.SetupChilds();
		}
		else{
			hasChilds = false;
		}
		if (this.buttonText == null) {
			// Without a Text, every text step gated on hasButton is skipped.
			this.hasButton = false;
		}

		if (hasButton) {
			normalPositionText = (int) this.buttonText.transform.localPosition.x;
		}
		if (hasIcon) {
			normalPositionIcon = (int) this.iconImage.transform.localPosition.x;
		}

		int paddingIndent = 8;
		if (hasButton) {
			indentedPositionText = normalPositionText + paddingIndent;
		}
		if (hasIcon) {
			// Text indents 8 units and the icon 13; for example, text at x 40 moves to 48 and an
			// icon at 10 moves to 23.
			indentedPositionIcon = normalPositionIcon + paddingIndent + 5;
		}

		if (hasBackgroundImage == true) {
			heightInitialBackground = this.imageBackgroundSelected.rectTransform.sizeDelta.y;
			// Only the width can be overridden; for example, backgroundSize 300 makes the selected
			// background 300 wide, and that width is where the select animation ends.
			if(this.backgroundSize != -1)
			{
				this.widthInitialBackground = backgroundSize;
				this.imageBackgroundSelected.rectTransform.sizeDelta = new Vector2(this.widthInitialBackground, this.heightInitialBackground);
			}
			else{
				this.widthInitialBackground = this.imageBackgroundSelected.rectTransform.sizeDelta.x;
			}
			this.imageBackgroundSelected.gameObject.SetActive(false);
			this.imageBackgroundDefault.gameObject.SetActive (true);
		}
		if (hasButton) {
			this.buttonText.transform.localPosition = new Vector3 (normalPositionText, this.buttonText.transform.localPosition.y, 1);
		}
		if (hasIcon) {
			this.iconImage.transform.localPosition = new Vector3 (normalPositionIcon, this.iconImage.transform.localPosition.y, 1);
		}

		this.isSelected = false;
		this.BUTTON_TWEEN = "BUTTON_TWEEN_" + itemID;
		this.BACKGROUND_TWEEN = "BACKGROUND_TWEEN" + itemID;
		this.TEXT_TWEEN = "TEXT_TWEEN" + itemID;
		this.ICON_TWEEN = "ICON_TWEEN" + itemID;

		if(this.isActive == false){
			DeactivateButton();
		}
	}

	////////////////////////////////////////////
	////////////// ROLLOUT ACTIONS //////////////
	////////////////////////////////////////////

	/**
	 * Rolls out the item without marking it as disabled from future mouse clicks or rollOvers
	 * */ 
	public void ForceRollOut(){
		this.RollOutVisualAction ();
	}

	public void DoRollOut () {
		// A selected item keeps its selected look when the pointer leaves.
		if (this.isSelected) {
			return;
		}
		// The controller is told first; then the resting sprites and the inactive text color
		// return.
		StartMenuController.instance.OnItemRollOut(this);
		this.RollOutVisualAction ();
	}

	private void RollOutVisualAction(){
		// Unity's object-to-bool check skips unassigned images.
		if ((bool)this.imageBackgroundSelected) {
			this.imageBackgroundSelected.gameObject.SetActive (false);
		}

		if ((bool)this.imageBackgroundDefault) {
			this.imageBackgroundDefault.gameObject.SetActive (true);
			this.imageBackgroundDefault.sprite = imageBackgroundRollOutSprite;
		}

		if (hasButton) {
			this.buttonText.color = inactiveColorText;
		}
		if (hasIcon) {
			this.iconImage.sprite = iconImageRollOut;
		}
	}


	//////////////////////////////////////////////
	////////////// ROLLOVER ACTIONS //////////////
	//////////////////////////////////////////////


	public void ForceRollOver () {
		this.RollOverVisualAction ();
	}


	/**
	 *  Rolls over the icon and updates the background image
	 **/
	public void DoRollOver () {
		if (isSelected) {
			return;
		}
		StartMenuController.instance.OnItemRollOver(this);
		RollOverVisualAction ();
		// Only DoRollOver plays the sound; ForceRollOver changes the visuals silently.
		RollOverSoundFX ();

	}

	private void RollOverVisualAction(){
		if ((bool)this.imageBackgroundSelected) {
			this.imageBackgroundSelected.gameObject.SetActive (false);
		}
		if ((bool)this.imageBackgroundDefault) {
			this.imageBackgroundDefault.gameObject.SetActive (true);
			this.imageBackgroundDefault.sprite = this.imageBackgroundRollOverSprite;
			//Don't animate the highlighted text
			this.imageBackgroundDefault.color = noAlphaImageRollOver;
			// Fades in over 0.25s while the x scale grows back to 1 over 0.5s; from scale 1 it
			// starts at 0.15. These tweens carry no ID, so Unselected does not kill them.
			this.imageBackgroundDefault.DOFade (1f, 0.25f);
			this.imageBackgroundDefault.transform.localScale = new Vector3 (this.imageBackgroundDefault.transform.localScale.x * 0.15f, this.imageBackgroundDefault.transform.localScale.y, 1);
			this.imageBackgroundDefault.transform.DOScaleX (1f, 0.5f).SetEase (Ease.OutCubic);
		}

		if (hasButton) {
			this.buttonText.color = inactiveColorText;
		}
		if (hasIcon) {
			this.iconImage.sprite = this.iconImageRollOver;
		}

	}

	public void RollOverSoundFX(){
        GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver");
	}



	////////////////////////////////////////////
	////////////// CLICK ////////////// ////////
	////////////////////////////////////////////

	public void ShowAnimateWithDelay (float delay = 0f) {
		// Invoked by name after delay seconds; HideChilds cancels a pending call.
		this.Invoke("ShowAnimate", delay);
	}

	/**
	 *  set the icon image from the item currently selected with the menu on the DOWN position
	 **/
	public void DoClick () {
		if (isSelected) {
			return;
		}
		if (!isClicable) {
			return;
		}
		// The item selects itself before the controller hears about the click.
		Selected ();
		StartMenuController.instance.OnItemClicked (this.gameObject);

	}

	public void ForceClick () {
		if (isSelected) {
			return;
		}
		if (!isClicable) {
			return;
		}
		// Same guards as DoClick, but the controller is not notified.
		Selected ();
	}

	public void RemoveChilds () {
		if (hasChilds) {
			HideChilds ();
		}
	}

	public void Selected () {
		isSelected = true;
		// Both background images must be assigned here.
		this.imageBackgroundSelected.gameObject.SetActive (true);
		this.imageBackgroundDefault.gameObject.SetActive (false);
		if (hasIcon) {
			// A selected item shows its resting icon, not the roll-over one.
			this.iconImage.sprite = iconImageRollOut;
		}
		// The background widens while text and icon slide to the indent, over 0.3s and 0.35s.
		AnimateBackgroundImage();
		if (hasButton) {
			this.buttonText.color = activeColorText;
		}
		GeneralAudioHolder.instance.PlayEffect ("itemMenu_Select");
		PositionElements (Position.INDENTED);
	}

	/**
	 *  set the previous selected icon to the image set as rolled out
	 **/
	public void Unselected() {
		isSelected = false;
		if (hasBackgroundImage) {
			this.imageBackgroundSelected.gameObject.SetActive (false);
			this.imageBackgroundDefault.gameObject.SetActive (true);
			this.imageBackgroundDefault.sprite = this.imageBackgroundRollOutSprite;
		}
		if (hasButton) {
			this.buttonText.color = inactiveColorText;
		}
		// Killing the indent tweens first keeps them from fighting the slide back to NORMAL.
		DOTween.Kill (TEXT_TWEEN);
		DOTween.Kill (ICON_TWEEN);
		DOTween.Kill (BACKGROUND_TWEEN);
		PositionElements (Position.NORMAL);
	}


	//////////////////////////////////////////////////
	////////////// SETUP, SHOW AND HIDE CHILDS ///////
	//////////////////////////////////////////////////


	/**
	 * Calls SetupChilds in this item controller's corresponding ChildsController
	 */ 
	public void SetupChilds () {
		// Unlike Unselected, this snaps text and icon back without tweening and gives the text the
		// active color; buttonText must be assigned.
		this.imageBackgroundSelected.gameObject.SetActive (false);
		this.buttonText.color = this.activeColorText;
		if (hasButton) {
			this.buttonText.transform.localPosition = new Vector3 (normalPositionText, this.buttonText.transform.localPosition.y, 1);
		}
		if (hasIcon) {
			this.iconImage.transform.localPosition = new Vector3 (normalPositionIcon, this.iconImage.transform.localPosition.y, 1);
		}

		if (hasChilds) {
			menuChilds.SetupChilds();
		}
	}
	
	public void ShowChilds () {
		// menuChilds is set only in Initialize when a StartMenuChilds exists, so call this only
		// when hasChilds is true.
		menuChilds.ShowChilds();
	}
	
	public void HideChilds () {
		// Stops a pending or running show slide before unselecting and hiding the children.
		this.CancelInvoke("ShowAnimate");
		DOTween.Kill(BUTTON_TWEEN);
		if (isSelected) {
			Unselected();
		}
		if (hasChilds) {
			menuChilds.HideChilds();
		}
	}

	////////////////////////////////////////////////////
	////////////// ENABLING/DISABLING //////////////////
	////////////////////////////////////////////////////
	private void DeactivateButton (){
		// Background alpha drops to 0.85, and icon and text alpha to 0.15; each keeps its RGB.
		float smallAlpha = 0.15f;
		Image imageD = this.imageBackgroundDefault.GetComponent<Image>();
		Color dColorBg = imageD.color;
		this.imageBackgroundDefault.GetComponent<Image>().color = new Color(dColorBg.r,dColorBg.g,dColorBg.b,0.85f);
		Color iColorBg = this.iconImage.color;
		this.iconImage.color = new Color(iColorBg.r,iColorBg.g,iColorBg.b, smallAlpha);
		if (hasText) {
			Color bColorBg = this.buttonText.color;
			this.buttonText.color = new Color(bColorBg.r,bColorBg.g,bColorBg.b, smallAlpha);
		}
	}

	////////////////////////////////////////////
	////////////// TWEENS ////// ////////
	////////////////////////////////////////////

	/**
	 * This method is used in tweens to delay the play of item panel 
	 * */
	private void ShowAnimate() {
		// Enables the object, places it at hidePosition, then eases to showPosition over DURATION
		// (0.35s) under BUTTON_TWEEN.
		this.gameObject.SetActive(true);
		this.gameObject.transform.localPosition = new Vector3 (hidePosition,this.gameObject.transform.localPosition.y, 1);
		this.gameObject.transform.DOLocalMoveX (showPosition, DURATION).SetEase(Ease.OutCirc).SetId (BUTTON_TWEEN);
	}

	private void PositionElements (Position desiredPosition) {
		switch (desiredPosition) {
		case Position.INDENTED:
			if (hasButton) {
				this.buttonText.transform.DOLocalMoveX (indentedPositionText, DURATION).SetEase(Ease.OutCirc).SetId (TEXT_TWEEN);
			}
			if (hasIcon) {
				this.iconImage.transform.DOLocalMoveX (indentedPositionIcon, DURATION).SetEase(Ease.OutCirc).SetId (ICON_TWEEN);
			}
			break;
		case Position.NORMAL:
			if (hasButton) {
				this.buttonText.transform.DOLocalMoveX (normalPositionText, DURATION).SetEase(Ease.OutCirc).SetId (TEXT_TWEEN);
			}
			if (hasIcon) {
				this.iconImage.transform.DOLocalMoveX (normalPositionIcon, DURATION).SetEase(Ease.OutCirc).SetId (ICON_TWEEN);
			}
			break;
		default:
			break;
		}
	}

    private void AnimateBackgroundImage() {
        // Starts 30 units narrower and eases back to full width in 0.3s; for example, width 300
        // grows from 270 to 300.
        this.imageBackgroundSelected.rectTransform.sizeDelta = new Vector2(this.widthInitialBackground - 30f, this.heightInitialBackground);
        this.imageBackgroundSelected.rectTransform.DOSizeDelta(new Vector2(this.widthInitialBackground, this.heightInitialBackground), 0.3f).SetEase(Ease.OutCubic).SetId(BACKGROUND_TWEEN);
    }
}
