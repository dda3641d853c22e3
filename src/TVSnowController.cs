/*
 * Switches a TV sprite between still images and an animation: it shows the kidnapper image at
 * start if "$tvKidnapperOn" is set, and interlude animation events drive later changes.
 */
using UnityEngine;

public class TVSnowController : MonoBehaviour {

	public Sprite TVKidnapper;
	public Sprite TVPuzzle;
	public Sprite TVOff;
	private SpriteRenderer sp;
	private Animator animator;
	// Use this for initialization
	void Start () {
		sp = gameObject.GetComponent<SpriteRenderer>();	
		animator = gameObject.GetComponent<Animator>();
		// The animator starts disabled, so the still sprite shows until ANIMATE_TV_ON arrives.
		animator.enabled = false;
		if(FlowController.instance != null){
			bool isTvKidnapperOn = FlowController.instance.variableStorage.GetValue("$tvKidnapperOn").AsBool;
			if(isTvKidnapperOn){
				sp.sprite = TVKidnapper;
			}
		}
		if(EventManager.Instance != null) {
			EventManager.Instance.AddListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
		}
	}


	void OnDestroy() {
		if(EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<InterludeAnimationEvent>(OnInterludeAnimationEvent);
		}
	}

	void OnInterludeAnimationEvent(InterludeAnimationEvent e) {
		switch(e.eventID){
			case InterludeAnimationEvent.EventID.ANIMATE_TV_ON:
				animator.enabled = true;
			break;
			case InterludeAnimationEvent.EventID.TV_ON:
				// Each still image disables the animator before setting the sprite, so no
				// animation runs over it; event IDs not listed leave the TV unchanged.
				animator.enabled = false;
				sp.sprite = TVKidnapper;
			break;
			case InterludeAnimationEvent.EventID.TV_PUZZLE:
				animator.enabled = false;
				sp.sprite = TVPuzzle;
				break;
		}
	}
}
