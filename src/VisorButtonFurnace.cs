using UnityEngine;

/// <summary>
/// A type button under the furnace parts. A click (or the gamepad's DoClick) gives its type to the selected part.
/// Active means lit, as the type of the selected part; selected is the gamepad's highlight.
/// </summary>
public class VisorButtonFurnace : MonoBehaviour {

    public PiezaFurnaceType type;
    public bool isActive;
    public SpriteRenderer buttonImage;
    public Sprite activeSprite;
    public Sprite inactiveSprite;
    public GameObject selectedGameObject;

    void Start()
    {
        DoInactive();
        DoUnSelect();
    }

    void OnMouseDown()
    {
        DoClick();
    }

    public void DoClick()
    {
        InputFurnaceController.instance.OnButtonTypePressed(type, this);
    }

    public void DoActive()
    {
        isActive = true;
        buttonImage.sprite = activeSprite;
    }

    public void DoInactive()
    {
        isActive = false;
        buttonImage.sprite = inactiveSprite;
    }

    public void DoSelect()
    {
        selectedGameObject.SetActive(true);
    }

    public void DoUnSelect()
    {
        selectedGameObject.SetActive(false);
    }
}
