/*
 * Sets the CanvasScaler scale factor from the screen height, also in edit mode. It exposes the
 * chosen scale and pixels-per-unit through static fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class CanvasPixelScaler : MonoBehaviour{
	public static int scale;
	public static float pixelPerUnit;

	public int referenceOrthographicSize;
	public int spriteScale;
    public float referencePixelsPerUnit;
	public int scalesUnder=0;
	public List<PerfectOverride> overrides;

	private int lastSize;

	private void Awake() {
		UpdateCanvasScale();
	}
			
	private void Update () {
	}

    PerfectOverride FindOverride(int size) {
        // Takes the last override in list order whose size is at most the height, so the list
        // should be sorted ascending: sizes 480, 720 and 1080 with a height of 900 pick 720. With
        // no match, this component's own values are used.
        return overrides.LastOrDefault(x => x.referenceOrthographicSize <= size);
	}

	void UpdateCanvasScale() {
        lastSize = Screen.height;
		PerfectOverride curOverride = FindOverride(lastSize);
        pixelPerUnit = curOverride != null ? curOverride.referencePixelsPerUnit : referencePixelsPerUnit;
		scale = curOverride != null ? curOverride.spriteScale : spriteScale;
		scale+=scalesUnder;
        GetComponent<CanvasScaler>().scaleFactor=scale;
	}
}
