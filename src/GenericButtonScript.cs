using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The look of a text button of the menu: its label, and the half-transparent disabled state.
/// </summary>
public class GenericButtonScript : MonoBehaviour
{
	public Button myButton;
	public Image myButtonImage;
	public Text buttonText;

	public void SetInteractable(bool interactable)
	{
		myButton.interactable = interactable;
	}

	public void SetButtonText(string text)
	{
		buttonText.text = text;
	}

	public void DisableButton()
	{
		myButton.interactable = false;
		myButtonImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		buttonText.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
	}
}
