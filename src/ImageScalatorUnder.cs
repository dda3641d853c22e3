/*
 * Defines the serializable height override record and a component that, at start, sets its uniform
 * scale to PerfectPixel.scale minus scalesUnder plus the steps of the last override whose height
 * fits the screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class OverrideScalesUnder
{
    public int height;
    public int scalesDown;
}

public class ImageScalatorUnder : MonoBehaviour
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
        // E.g. PerfectPixel.scale 6, scalesUnder 2 and a matching override with scalesDown 1 give
        // a local scale of 3.
        int scaleReference = PerfectPixel.scale - scalesUnder;
        transform.localScale = new Vector3(scaleReference, scaleReference, 1);
	}

    private OverrideScalesUnder FindOverride(int height)
    {
        return overrides.LastOrDefault(x => x.height <= height);
    }
}
