/*
 * Multiplies this object's z position and its Light's range by PerfectPixel.scale once at start.
 */
using UnityEngine;

public class LightScaler : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Light light = GetComponent<Light>();

        float initialZ = light.transform.position.z;

        light.transform.position = new Vector3(light.transform.position.x , light.transform.position.y, initialZ * PerfectPixel.scale);

        light.range *= PerfectPixel.scale ;

    }

    /// <summary>
    /// Repeats Start's scaling; each call multiplies again, so calling it after Start scales twice.
    /// </summary>
    void ConfigureLight()
    {
        Light light = GetComponent<Light>();

        float initialZ = light.transform.position.z;

        light.transform.position = new Vector3(light.transform.position.x, light.transform.position.y, initialZ * PerfectPixel.scale);

        light.range *= PerfectPixel.scale;
    }
}
