/*
 * Keeps a single AnimatorLateUpdater and a list of registered Animators. Each ResetAllAnimations
 * call restarts every earlier-registered animator on "ObstacleDouble" at its current cycle
 * position, rounded down to twelfths, and then adds the new animator. Update clears
 * resetRequested; LateUpdate logs and clears it only if it was set again in between.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This monobehaviour is used for resetting animations at the end of the frame.
/// </summary>
public class AnimatorLateUpdater : MonoBehaviour
{
	public static AnimatorLateUpdater instance;

	public bool resetRequested = false;
	
	List<Animator> animatorList;

	public Animator stairsAnimator;

	/// <summary>
	/// The object is destroyed only when another instance is already assigned and the scene holds
	/// more than one; otherwise this becomes instance with an empty list.
	/// </summary>
	void Awake()
	{
		// Verify proper singleton status.
		if (FindObjectsOfType(typeof(AnimatorLateUpdater)).Length > 1 && instance != null)
		{
			Debug.LogWarning("More than one AnimatorLateUpdater in scene. Destroying one!");
			Destroy (gameObject);
		}
		else
		{
			instance = this;
			animatorList = new List<Animator>() ;
		}
	}

	void Update()
	{
		resetRequested = false;
	}

	void LateUpdate()
	{
		// Reset the animators for this frame
		if ( resetRequested ) {
			Debug.LogError("AnimatorLateUpdater - Resetting in LateUpdate");
			resetRequested = false;
		}
	}

	public void ResetAllAnimations(Animator anAnimator)
	{
		for ( int i = 0 ; i < animatorList.Count ; ++i) {
			if(animatorList[i] != null) {				
				AnimatorStateInfo animState = animatorList[i].GetCurrentAnimatorStateInfo(0);
				// For example, normalizedTime 2.5 keeps 0.5 and gives index 6, restarting at 6/12
				// = 0.5; 1.3 keeps 0.3 and gives index 3, restarting at 0.25.
				float animTime = animState.normalizedTime % 1f;
				float onePercentOfTime = 1f / 12f;
				int animationIndex = ((int) (animTime / onePercentOfTime));
				
				Debug.Log( "AnimationIndex for " + i + " = " + animationIndex); 
				Debug.Log( "normalized Time was " + animTime + " Now = " + animationIndex * onePercentOfTime); 
				animatorList[i].Play("ObstacleDouble", -1, animationIndex * onePercentOfTime);
			}
		}
		
		animatorList.Add(anAnimator);
	}
}
