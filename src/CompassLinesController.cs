using UnityEngine;

/// <summary>
/// The route lines drawn over the map; on the blue poster they are drawn red.
/// </summary>
public class CompassLinesController : MonoBehaviour
{
    public SpriteRenderer[] lines;
    public Sprite redLineSprite;

    public void DoRedLines()
    {
        foreach (SpriteRenderer line in lines)
        {
            line.sprite = redLineSprite;
        }
    }
}
