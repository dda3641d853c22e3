using UnityEngine;

/// <summary>
/// The brightness image effect of the main camera. It starts from the stored brightness; the menu
/// sets brightnessAmount as the slider moves. Drawing is the engine's part: here the amount is
/// held.
/// </summary>
public class GammaControl : MonoBehaviour
{
	public float brightnessAmount = 0.5f;

	private void Awake()
	{
		brightnessAmount = PlayerPrefsUtils.RetrieveBrightness();
	}
}
