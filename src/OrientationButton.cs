/*
 * Swaps this object's Image sprite between pressed and released looks, and on click sends its
 * orientation value to the shared ControllerPuzzle12 instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrientationButton : MonoBehaviour
{
    public int orientation;

    public Sprite pressedSprite;
    public Sprite releasedSprite;

    private Image image;

    // Use this for initialization
    void Start()
    {
        // OnPress and OnReleased use this cached Image, so the GameObject needs an Image
        // component.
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
        ControllerPuzzle12.instance.ChangeOrientation(orientation);
    }
}
