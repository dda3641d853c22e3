using UnityEngine;

/// <summary>
/// The reflected character turning right or left, by reflection depth (ControllerPuzzle12 passes
/// the depth plus one). Depths past the last sprite show the last one.
/// </summary>
[System.Serializable]
public class QuinnImagesGirado
{
	public Sprite[] right;
	public Sprite[] left;

	public Sprite GetRight(int depth)
	{
		return right[Mathf.Clamp(depth, 0, right.Length - 1)];
	}

	public Sprite GetLeft(int depth)
	{
		return left[Mathf.Clamp(depth, 0, left.Length - 1)];
	}
}
