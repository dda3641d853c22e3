/*
 * Swaps the attached Image's sprite on press and release, and on click asks
 * ControllerPuzzle12.instance to try advancing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvanceButton : MonoBehaviour
{
    public Sprite pressedSprite;
    public Sprite releasedSprite;
    private Image image;
    // Use this for initialization
    void Start()
    {
        // Cached in Start, so OnPress and OnReleased need Start to have run first.
        image = GetComponent<Image>();
    }

    public void OnPress()
    {
        image.sprite = pressedSprite;
    }

    public void OnReleased()
    {
        image.sprite = releasedSprite;
    }

    public void OnClick()
    {
        ControllerPuzzle12.instance.TryAdvance();
    }
}
