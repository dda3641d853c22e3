/*
 * Counts the stairs animator's passes through frame 0. On the fourth pass it spawns one obstacle
 * from the prefab, plays its animator at index 1 and copies the stairs' next frame time to it.
 */
using UnityEngine;

public class StairSimpleAnimationEvents : MonoBehaviour
{
	public GameObject obstaclePrefab;
	public SimpleAnimator stairsAnim;

	private GameObject obstacleObject;
	private bool createdObstacle;
	private SimpleAnimator obstacleAnim;

	private int looped;

	// Use this for initialization
	void Awake ()
	{
		stairsAnim.frameChanged += StairsFrameChanged;
	}

	public void StairsFrameChanged(int currentFrame)
	{
		if(currentFrame == 0) {
			// The counter keeps growing after 4, so this branch runs at most once even without
			// createdObstacle.
			looped ++;
			if(looped == 4 && ! createdObstacle) {
				Debug.LogError("StairsFrameChanged currentFrame = " + currentFrame); 
				
				createdObstacle = true;
				obstacleObject = (GameObject) Instantiate(obstaclePrefab);
				obstacleAnim = obstacleObject.GetComponentInChildren<SimpleAnimator>();
				obstacleAnim.PlayByIndex(1);
				obstacleAnim.SetNextFrameTime(stairsAnim.GetNextFrameTime());
			}
		}
	}
}
