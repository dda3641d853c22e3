/*
 * Moves this object to positionChanges[frame] on each frame change of the obstacle animator, only
 * while its currentIndex is 1; the array needs an entry for every frame number received.
 */
using UnityEngine;

public class ObstacleSimpleAnimationEvents : MonoBehaviour
{
	public SimpleAnimator obstacleAnim;
	public Vector3[] positionChanges;

	private Transform mTransform;
	// Use this for initialization
	void Awake ()
	{
		mTransform = transform;
		obstacleAnim.frameChanged += ObstacleFrameChanged;
	}

	public void ObstacleFrameChanged(int currentFrame)
	{
		if(obstacleAnim.currentIndex == 1) {
			Debug.LogError("ObstacleFrameChanged currentFrame = " + currentFrame); 
			mTransform.localPosition = positionChanges[currentFrame];
		}
	}
}
