/*
 * At start, scales this object uniformly to PerfectPixel.scale minus scalesUnder, after adding the
 * steps of the last override whose height fits the screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CutScenesScalator : MonoBehaviour
{
    public int scalesUnder = 2;
    public List<OverrideScalesUnder> overrides;

	void Start () {
        int curHeight = Screen.height;
        var overrideResolution = FindOverride(curHeight);
        if (overrideResolution != null)
        {
            scalesUnder += overrideResolution.scalesDown;
        }
        int scaleReference = PerfectPixel.scale - scalesUnder;
        transform.localScale = new Vector3(scaleReference, scaleReference, 1);
	}

    private OverrideScalesUnder FindOverride(int height)
    {
        // Takes the last qualifying entry in list order, not the tallest one, and gives null when
        // none qualifies.
        return overrides.LastOrDefault(x => x.height <= height);
    }
}
