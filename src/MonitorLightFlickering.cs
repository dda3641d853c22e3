/*
 * Makes the attached Light flicker in bursts. Update alternates between a steady waiting phase of
 * 4 to 8 s and a flickering phase of 5 to 10 s, starting with flickering, and picks a new random
 * length whenever a phase ends. During flickering, the intensity can jump to a random value
 * between 1 and 6.5 for 0.08 s before it is restored to 6.5.
 */
using UnityEngine;
using UnityEngine.UI;


public class MonitorLightFlickering : MonoBehaviour {

	float minWait, maxWait;
	Light monitorLight;
	float minFlickering, maxFlickering;
	bool isWaiting, isLightOnNewIntensity;
	float timer;
	float secondsToWait, secondsToFlick;
	float originalIntensity, minIntensity, maxIntensity;
	float timerIntensityOn;
	float maxTimerIntensityOn;

	void Start () {
		monitorLight = gameObject.GetComponent<Light> ();

		minWait = 4;
		maxWait = 8;

		minFlickering = 5;
		maxFlickering = 10;

		minIntensity = 1;
		maxIntensity = 6.5f;

		isWaiting = false;
		isLightOnNewIntensity = false;
		secondsToWait = GetWaitingTime ();
		secondsToFlick = GetFlickeringTime ();
		timer = 0;
		timerIntensityOn = 0;
		maxTimerIntensityOn = 0.08f;
		originalIntensity = 6.5f;
	}

	float GetFlickeringTime () {
		return Random.Range (minFlickering, maxFlickering);

	}

	float GetWaitingTime () {
		return Random.Range (minWait, maxWait);
	}

	float GetRandomNumber () {
		return Random.Range (0f, 1f);
	}

	float GetRandomIntensity () {
		return Random.Range (minIntensity, maxIntensity);
	}

	void Update () {

		if (isWaiting) {
			timer += Time.deltaTime;
			if (timer >= secondsToWait) {
				isWaiting = false;
				timer = 0;
				secondsToFlick = GetFlickeringTime ();

			}
		} else {
			timer += Time.deltaTime;

			if (timer >= secondsToFlick) {
				isWaiting = true;
				timer = 0;
				secondsToWait = GetWaitingTime ();
				// Restores full intensity on entering the wait, in case a jump was still showing.
				monitorLight.intensity = originalIntensity;


			} else if (!isLightOnNewIntensity) {

				// The 2% chance applies per frame, so the flicker rate follows the frame rate: at
				// 60 fps that is about 1.2 jumps per second.
				if (GetRandomNumber () > 0.98f) {
					monitorLight.intensity = GetRandomIntensity ();
					timerIntensityOn = 0;
					isLightOnNewIntensity = true;
				}

			} else {

				timerIntensityOn += Time.deltaTime;

				if (timerIntensityOn >= maxTimerIntensityOn) {
					isLightOnNewIntensity = false;
					monitorLight.intensity = originalIntensity;

				}
			}
			
		}



	}
		
}
