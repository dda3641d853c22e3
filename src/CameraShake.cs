/*
 * Shakes the main camera with random offsets around its position, fading out over the last quarter
 * of the shake. A strong-shake event or a direct DoShake call stores duration, magnitude and
 * delay, then starts the Shake coroutine. The coroutine waits for the delay, moves the camera by a
 * random offset each frame, and finally restores the position it captured after the wait.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	private float duration;
	private int magnitude;
	private float waitForSeconds;

	private Transform m_transform;

	private void Start() {
		m_transform = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().transform;
		EventManager.Instance.AddListener<InterludeShakeEvent>(OnCameraShakeEvent);
	}

	private void OnDestroy() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<InterludeShakeEvent>(OnCameraShakeEvent);
		}
	}

	private void OnCameraShakeEvent(InterludeShakeEvent e) {
		switch (e.eventID) {
			case InterludeShakeEvent.EventID.STRONG_SHAKE:
				DoShake(1.0f, 25);
				break;
		}
	}

	public void DoShake(float duration=2f, int magnitude=10, float waitForSeconds=0f) {
		this.duration = duration;
		this.magnitude = magnitude;
		// These settings live in fields, so a second call also changes them for any shake that is
		// still running.
		this.waitForSeconds = waitForSeconds;
		StartCoroutine(Shake());
	}

	public IEnumerator Shake() {
		yield return new WaitForSeconds(waitForSeconds);

		float elapsed = 0.0f;
		Vector3 originalCamPos = m_transform.position;
		while (elapsed < duration)
		{

			elapsed += Time.deltaTime;
			
			float percentComplete = elapsed / duration;
			// The damper stays at 1 until the shake is 75% done, then falls linearly to 0; e.g. at
			// 87.5% it is 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map value to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;

			x = originalCamPos.x + x;
			y = originalCamPos.y + y;


			m_transform.position = new Vector3(x, y, originalCamPos.z);

			yield return null;
		}

		m_transform.position = originalCamPos;
	}

}
