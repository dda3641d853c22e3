using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boot screen of scene 0. It shows the loading text and starts the platform, which retrieves
/// the saved data, asks for permissions and then opens scene 1.
/// </summary>
public class SplashLoadingController : MonoBehaviour
{
	public Text loadingText;

	void Start()
	{
		ShowLoadingText();
		PlatformsWrapper.instance.Initialize();
	}

	public void ShowLoadingText()
	{
		loadingText.text = I2.Loc.LocalizationManager.GetTermTranslation("Loading/[LOADING]");
		loadingText.gameObject.SetActive(true);
	}
}
