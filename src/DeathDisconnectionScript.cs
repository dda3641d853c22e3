/*
 * Three seconds after the object wakes, a coroutine deactivates the three assigned light objects;
 * Update does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathDisconnectionScript : MonoBehaviour {

    public GameObject greenLightScreen;
    public GameObject greenLightComputer;
    public GameObject generalLight;

    private void Awake()
    {
        StartCoroutine(ShutDownLights(3f));
    }

    IEnumerator ShutDownLights(float time)
    {
        // If this object is deactivated or destroyed before the delay ends, the coroutine stops
        // and the lights stay on.
        yield return new WaitForSeconds(time);

        greenLightScreen.SetActive(false);
        greenLightComputer.SetActive(false);
        generalLight.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
