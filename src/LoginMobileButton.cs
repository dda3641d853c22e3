/*
 * A login button whose hover events go through the start-menu controller, which calls back
 * DoRollOver or DoRollOut to crossfade icon and glow and switch the label color. disableItem and
 * enableItem gate hover and press. A press plays the select sound and fires the icon's
 * EventTrigger PointerDown entries.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoginMobileButton : MonoBehaviour {

	public MobileID itemID;
	public Image iconImage;
	public Image iconImageGLOW;
	public Text label;
	public Color textColorRollOut;
	public Color textColorRollOver;

	private float SPEED;
	private bool isSelected;
	private bool isDisabled;

	private EventTrigger trigger;

	void Awake()
	{
		// The EventTrigger is looked up on the icon's GameObject, not on this one, and DoPress
		// relies on finding it there.
		this.trigger =  this.iconImage.gameObject.GetComponent<EventTrigger> ();
		Debug.Log(">>> trigger " +trigger);
		this.SPEED = 0.5f;
	}

	public void DoClick()
	{
	}

	public void DoMouseRollOver()
	{
		if (!isDisabled)
		{
			StartMenuMobileController.instance.OnRollOverLogin (this);
		}
	}

	public void DoMouseRollOut()
	{
		if (!isDisabled)
		{
			StartMenuMobileController.instance.OnRollOutLogin (this);
			this.label.color = this.textColorRollOut;
		}	
	}

	public void DoPress()
	{
		if (!isDisabled) {
			GeneralAudioHolder.instance.PlayEffect ("itemMenu_Select", 1f, false, 1f);
			Debug.Log ("EntramoS?");
	        // Passing null means the trigger's PointerDown callbacks receive no event data.
	        trigger.OnPointerDown (null);
		}
	}

	public void DoRollOver()
	{
		this.iconImageGLOW.DOFade (1, SPEED);
		this.iconImage.DOFade (0, SPEED);
		this.label.color = this.textColorRollOver;
	}

	public void DoRollOut()
	{
		this.iconImageGLOW.DOFade (0, SPEED);
		this.iconImage.DOFade (1, SPEED);
		this.label.color = this.textColorRollOut;
	}

	public void disableItem()
	{
		this.isDisabled = true;
		this.iconImage.DOFade (0, SPEED);
	}

	public void enableItem(float delay)
	{
		this.isDisabled = false;
		this.iconImage.DOFade (1, SPEED).SetDelay(delay);
	}

	public void resetIconImage()
	{
		this.iconImageGLOW.DOFade (0, SPEED);
		this.iconImage.DOFade (1, SPEED);
	}

	public void DoSelected()
	{
		this.isSelected = true;
	}

	public void DoUnSelected()
	{
		this.isSelected = false;
	}

	public void SetSize(Vector2 sizeDelta)
	{
		Debug.Log ("SetSize, prev delta.x: " + sizeDelta.x);
		// Example: (200, 40) with a glow height of 60 becomes (232, 60). The parameter is a struct
		// copy, so the caller's vector is unchanged.
		sizeDelta.x += 32;
		Debug.Log ("SetSize, after delta.x: " + sizeDelta.x);
		RectTransform trans = this.iconImageGLOW.GetComponent<RectTransform> ();
		sizeDelta.y = trans.sizeDelta.y;
		trans.sizeDelta = sizeDelta;
	}
}
