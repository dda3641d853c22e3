using UnityEngine;

/// <summary>
/// The four lamps of the compass, one per heading confirmed: off, lit (onSprite), red on a wrong set (failSprite),
/// green on the right one (winSprite).
/// </summary>
public class CompassLightController : MonoBehaviour
{
    public SpriteRenderer[] lights;
    public Sprite onSprite;
    public Sprite failSprite;
    public Sprite winSprite;

    void Start()
    {
        DoReset();
    }

    /// <summary>
    /// Lamp n, from 1.
    /// </summary>
    public void AddLight(int n)
    {
        lights[n - 1].sprite = onSprite;
        lights[n - 1].enabled = true;
    }

    public void DoFail()
    {
        SetAll(failSprite, true);
    }

    public void DoWin()
    {
        SetAll(winSprite, true);
    }

    public void DoReset()
    {
        SetAll(onSprite, false);
    }

    void SetAll(Sprite sprite, bool isOn)
    {
        foreach (SpriteRenderer light in lights)
        {
            light.sprite = sprite;
            light.enabled = isOn;
        }
    }
}
