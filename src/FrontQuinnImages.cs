using UnityEngine;

/// <summary>
/// Maze art by reflection depth (ControllerPuzzle12): sprite i is the view i passable walls deep.
/// Depths past the last sprite show the last one, the farthest reflection drawn.
/// </summary>
[System.Serializable]
public class FrontQuinnImages
{
	public Sprite[] sprites;

	public Sprite GetSprite(int depth)
	{
		return sprites[Mathf.Clamp(depth, 0, sprites.Length - 1)];
	}
}
