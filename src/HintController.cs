/*
 * Cross-fades between two sprite renderers. The post image is hidden at start. Activate fades it
 * in while fading the pre image out over one second, and Deactivate reverses that.
 */
using UnityEngine;
using DG.Tweening;

public class HintController : MonoBehaviour {

	private bool isComplete;
	public SpriteRenderer hintPRE;
	public SpriteRenderer hintPOST;

	private float SPEED = 1f;

	private void Start () {
		hintPOST.DOFade (0f, 0.01f);
	}

	public void Activate(){
		hintPOST.DOFade (1f, SPEED);
		hintPRE.DOFade (0f, SPEED);
	}

	public void Deactivate(){
		hintPOST.DOFade (0f, SPEED);
		hintPRE.DOFade (1f, SPEED);
	}


	private void Update () {
	
	}
}
