/*
 * Scales a Light's range once in play mode by the screen height relative to 640 pixels. In edit
 * mode Start returns before scaling.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightRangeScalator : MonoBehaviour
{
    private Light mLight;

    private void Awake()
    {
        mLight = GetComponent<Light>();
    }

    private void Start()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        UpdateRange();
    }

    private void UpdateRange()
    {
        // Example: a range of 10 on a screen 1280 pixels high becomes 10 * 1280 / 640 = 20.
        mLight.range = mLight.range * Screen.height/(640f);
    }


}
