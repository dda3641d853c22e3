using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The splash shown while the game loads. At boot (scene 0) it starts the platform, which
/// retrieves the saved data, asks for permissions and then opens the splash view (scene 1); there,
/// with the data in, the menu loads.
/// </summary>
public class SplashLoadingController : MonoBehaviour
{
	public Text loadingText;

	void Start()
	{
		ShowLoadingText();
		if (PlatformsWrapper.instance.isDataRetrieved)
		{
			PlatformsWrapper.instance.OnMenuStartedLoading();
			EventManager.Instance.QueueEvent(new ChangeSceneEvent(2));
		}
		else
		{
			PlatformsWrapper.instance.Initialize();
		}
	}

	public void ShowLoadingText()
	{
		loadingText.text = I2.Loc.LocalizationManager.GetTermTranslation("Loading/[LOADING]");
		loadingText.gameObject.SetActive(true);
	}
}
