using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The camera counterpart of CanvasPixelScaler: on the main camera, it picks the whole-number scale
/// of the pixel art for the screen height (the last override whose height fits, else spriteScale)
/// and sizes the orthographic camera so one art pixel covers scale screen pixels.
/// </summary>
public class PerfectPixel : MonoBehaviour
{
	public static int scale = 1;

	public int spriteScale = 1;
	public float referencePixelsPerUnit = 1f;
	public List<PerfectOverride> overrides = new List<PerfectOverride>();

	private void Awake()
	{
		// Takes the last override at or below the height, so the list is sorted by rising height.
		PerfectOverride curOverride = overrides.LastOrDefault(x => x.referenceOrthographicSize <= Screen.height);
		float pixelsPerUnit = curOverride != null ? curOverride.referencePixelsPerUnit : referencePixelsPerUnit;
		scale = Mathf.Max(1, curOverride != null ? curOverride.spriteScale : spriteScale);

		Camera pixelCamera = GetComponent<Camera>();
		if (pixelCamera != null)
		{
			pixelCamera.orthographicSize = Screen.height / (2f * scale * pixelsPerUnit);
		}
	}
}
