using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The glow around the picture of a cutscene, on the holder the cutscene clip is put in; it comes
/// up as the cutscene is set.
/// </summary>
public class HaloController : MonoBehaviour
{
	public Image halo;
	[HideInInspector] public string currentCutScene;

	private float SPEED = 1f;

	public void SetCutScene(string sceneId)
	{
		currentCutScene = sceneId;
		halo.color = new Color(halo.color.r, halo.color.g, halo.color.b, 0);
		halo.gameObject.SetActive(true);
		halo.DOFade(1, SPEED);
	}
}
