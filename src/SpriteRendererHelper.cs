/*
 * Changes only a SpriteRenderer's alpha, leaving red, green and blue as they were.
 */
using UnityEngine;

public static class SpriteRendererHelper
{
	public static void ChangeAlpha(SpriteRenderer spriteRenderer, float alpha)
	{
		Color color = spriteRenderer.color;
		color.a = alpha;
		// Color is a struct, so the edited copy must be assigned back to take effect.
		spriteRenderer.color = color;
	}
}
