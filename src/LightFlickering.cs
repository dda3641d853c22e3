/*
 * Makes a Light flicker in bursts, alternating a flicker phase of minFlickering to maxFlickering
 * seconds with a wait of minWait to maxWait seconds, and one timer counts each phase. During a
 * burst, each frame has about a 2% chance to jump to a random intensity, held for
 * maxTimerIntensityOn seconds before reverting. Ending a burst restores the original intensity.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LightFlickering : MonoBehaviour {
	public float minIntensity = 1f;
	public float maxIntensity = 6.5f;
	public float minWait = 4f;
	public float maxWait = 8f;
	public float minFlickering = 5f;
	public float maxFlickering = 10f;
	public float maxTimerIntensityOn = 0.08f;
	
	private Light currentLight;
	private bool isWaiting;
	private float timer;
	private float originalIntensity;
	private float timerIntensityOn;
	private bool isLightOnNewIntensity;
	private float secondsToWait;
	private float secondsToFlick;
	
	// Use this for initialization
	void Start () {
		this.currentLight = this.gameObject.GetComponent<Light>();
		// Starting with isWaiting false means the light begins in a flicker burst.
		this.isWaiting = false;
		this.isLightOnNewIntensity = false;
		this.secondsToWait = GetWaitingTime ();
		this.secondsToFlick = GetFlickeringTime ();
		this.timer = 0;
		this.timerIntensityOn = 0;
		this.originalIntensity = currentLight.intensity;
		// The resting intensity is capped; for example, a light at 8 returns to 6.5 after each
		// flash.
		if (originalIntensity > maxIntensity) {
			originalIntensity = maxIntensity;
		}
	}
	
	private float GetFlickeringTime(){
		return UnityEngine.Random.Range (minFlickering, maxFlickering);
	}
	
	private float GetWaitingTime(){
		return UnityEngine.Random.Range (minWait, maxWait);
	}
	
	private float GetRandomNumber (){
		return UnityEngine.Random.Range (0, 1f);
	}
	
	private float GetRandomIntensity (){
		return UnityEngine.Random.Range (minIntensity, maxIntensity);
	}
	
	// Update is called once per frame
	void Update () {
		if (isWaiting) {//ESPERANDO
			timer += Time.deltaTime;
			
			if (timer >= secondsToWait) {
				isWaiting = false;
				this.timer = 0;
				secondsToFlick = GetFlickeringTime();
			}
		} else {//CAMBIANDO DE INTENSIDAD
			timer += Time.deltaTime;
			
			//Hemos pasado los segundos de cambio de intensidad
			if (timer >= secondsToFlick){
				isWaiting = true;
				timer = 0;
				secondsToWait = GetWaitingTime();
				currentLight.intensity = originalIntensity;
			}else{//Mientras tanto
				
				if(isLightOnNewIntensity == false){//DE PASAR A UNA NUEVA ILUMINACION
					// The chance is drawn per frame, so higher frame rates give more flashes per
					// second.
					if(GetRandomNumber() > 0.98f){
						currentLight.intensity = GetRandomIntensity();
						this.timerIntensityOn = 0;
						isLightOnNewIntensity = true;
					}
				}else{//ESTAMOS CON LA NUEVA ILUMINACION
					this.timerIntensityOn += Time.deltaTime;
					// With the default 0.08s, a flash lasts about 5 frames at 60 fps.
					if(this.timerIntensityOn >= maxTimerIntensityOn){
						isLightOnNewIntensity = false;
						currentLight.intensity = originalIntensity;
					}
				}
				
			}
		}
	}
}
