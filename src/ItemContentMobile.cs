/*
 * A menu entry that crossfades its normal and selected backgrounds on hover, and on Select or
 * Deselect fades its icon and slides its text. Clicks go to the IContentMobileController set
 * through AddController unless DoBlocked has been called. CenterText places the text a short delay
 * after Start and again after DoCenterText. An inactive entry starts at half opacity with its
 * language component disabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public class ItemContentMobile : MonoBehaviour {

	public StartMenuItemID itemID;
	public Image icon;
	public bool hasIcon;
	public Image backgroundImage;
	public Image backgroundImageSelected;
	public Text text;
	public Image textImage;

	[HideInInspector] public IContentMobileController controller;

	private RectTransform textRect;
	private LanguageTextPlugin languagePlugin;
	/// <summary>
	/// Duration in seconds of the hover, select and kill tweens.
	/// </summary>
	private float SPEED = 0.5f;
	private bool isBlocked;

	[HideInInspector] public bool isActive = true;

	void Awake()
	{
		if (!hasIcon && icon != null)
		{
			icon.enabled = false;
		}
		if (text != null)
		{
			textRect = text.GetComponent<RectTransform> ();
		}
		languagePlugin = this.gameObject.GetComponent<LanguageTextPlugin> ();
	}

	void Start()
	{
		if (text != null)
		{
			// Centering runs 0.1 s later through Invoke and reads the text width at that time.
			Invoke ("CenterText", 0.1f);
		}

		if (!isActive)
		{
			// FADE
			backgroundImage.DOFade (0.5f, 0.1f);
			if (languagePlugin != null)
			{
				languagePlugin.Disable (); // DISABLE COMPONENT
			}
		} 
		else
		{
			if (languagePlugin != null)
			{
				languagePlugin.Enabled (); // ENABLE COMPONENT
			}
		}
	}

	private void CenterText()
	{
		if (text != null)
		{
			if (textRect == null) {
				textRect = text.GetComponent<RectTransform>();
			}
			// Example: a width of 100 gives x = floor(90 - 50) = 40, and a local y of 12.7 becomes
			// floor(12.7) + 0.3 = 12.3.
			float value = textRect.sizeDelta.x;
			float textX = Mathf.Floor(90.0f - (value * 0.5f));
			float textY = Mathf.Floor(text.transform.localPosition.y) + 0.3f;
			text.transform.localPosition = new Vector3(textX, textY, text.transform.localPosition.z);
		}
	}

	public void DoCenterText()
	{
		Invoke ("CenterText", 0.5f);
	}

	public void AddController(IContentMobileController controller)
	{
		this.controller = controller;
	}

	public void DoBlocked()
	{
		this.isBlocked = true;
	}

	public void Kill()
	{
		backgroundImage.DOFade (0, SPEED);
		// The object is destroyed only when the selected-background fade completes.
		backgroundImageSelected.DOFade (0, SPEED).OnComplete (() => { 
			DestroyObject(this.gameObject);
		});
	}
	
	public void DoClick()
	{
        Debug.Log("DoClick, isBlocked?? " + isBlocked);
		if (isBlocked) {
			return;
		}
		// AddController must have run before a click reaches this line.
		this.controller.OnClicked (this.gameObject);
		GeneralAudioHolder.instance.PlayEffect ("itemMenu_Select", 1f, false, 1f);
	}

	public void DoRollOver()
	{
		backgroundImage.DOFade (0, SPEED);
		backgroundImageSelected.DOFade (1, SPEED);
        GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver", 1f, false, 1.1f);
    }

	public void DoRollOut()
	{
		backgroundImage.DOFade (1, SPEED);
		backgroundImageSelected.DOFade (0, SPEED);
	}

	public void Select()
	{
		if(this.hasIcon)
		{
			icon.DOFade(1, SPEED);
			if (text != null)
			{
				text.transform.DOLocalMoveX(55, SPEED).SetEase(Ease.OutCirc);
			}
		}
		if (languagePlugin != null)
		{
			languagePlugin.Select(); // LANGUAGE MANAGER
		}
	}

	public void Deselect()
	{
		if(this.hasIcon)
		{
			icon.DOFade(0, SPEED);
			if(text != null)
			{
				// Same formula as CenterText but without flooring, so a width of 100 tweens back
				// to x = 40.
				float value = textRect.sizeDelta.x;
				float textX = (90.0f -(value * 0.5f));
				text.transform.DOLocalMoveX(textX, SPEED).SetEase(Ease.OutCirc);
			}
		}
		if (languagePlugin != null)
		{
			languagePlugin.Deselect(); // LANGUAGE MANAGER
		}
	}

}
