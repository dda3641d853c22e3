/*
 * Receives the hands animation's frame event with a bonding level and, one frame later through a
 * coroutine, forwards it to BondingController, which stops the animator if the level matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandsEvents : MonoBehaviour
{
    public BondingController bondingController;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnAnimationReachedFrame(BONDING_STATES bondingState)
    {
        StartCoroutine(WaitFrameAndSendEvent (bondingState));
    }

    IEnumerator WaitFrameAndSendEvent(BONDING_STATES bondingState)
    {
        // Yielding null resumes on the next frame, so the forward happens outside the animation
        // event call.
        yield return null;
        bondingController.OnAnimationReachedFrame(bondingState);
    }
}
