/*
 * A menu icon button whose hover events go to the start-menu controller, which calls back
 * DoRollOver or DoRollOut to crossfade the icon and its glow. disableItem hides the icon and
 * blocks hover and press handling, and enableItem restores them after a delay.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ItemMobileButton : MonoBehaviour {

	public MobileID itemID;
	public Image iconImage;
	public Image iconImageGLOW;

	private float SPEED;
	private bool isSelected;
	private bool isDisabled;

	void Awake()
	{
		this.SPEED = 0.5f;
	}

	/// <summary>
	/// Clicks are forwarded even while disabled, because only hover and press check isDisabled.
	/// </summary>
	public void DoClick()
	{
		StartMenuMobileController.instance.OnItemMobileClicked (this.gameObject);
	}

	public void DoMouseRollOver()
	{
		if (!isDisabled)
		{
			StartMenuMobileController.instance.OnItemRollOver (this);
		}
	}

	public void DoMouseRollOut()
	{
		if (!isDisabled)
		{
			StartMenuMobileController.instance.OnItemRollOut (this);
		}	
	}

	public void DoPress()
	{
		if (!isDisabled) {
			GeneralAudioHolder.instance.PlayEffect ("itemMenu_Select", 1f, false, 1f);
		}
	}

	public void DoRollOver()
	{
		iconImageGLOW.DOFade (1, SPEED);
		iconImage.DOFade (0, SPEED);
	}

	public void DoRollOut()
	{
		iconImageGLOW.DOFade (0, SPEED);
		iconImage.DOFade (1, SPEED);
	}

	public void disableItem()
	{
		this.isDisabled = true;
		iconImage.DOFade (0, SPEED);
	}

	public void enableItem(float delay)
	{
		this.isDisabled = false;
		// Example: enableItem(0.3f) waits 0.3 s and then fades the icon in over 0.5 s.
		iconImage.DOFade (1, SPEED).SetDelay(delay);
	}

	public void resetIconImage()
	{
		iconImageGLOW.DOFade (0, SPEED);
		iconImage.DOFade (1, SPEED);
	}

	public void DoSelected()
	{
		this.isSelected = true;
	}

	public void DoUnSelected()
	{
		this.isSelected = false;
	}

}
