using UnityEngine;

/// <summary>
/// One of the five furnace parts. A click selects it (DoSelect, also the gamepad's way in): InputFurnaceController
/// then lights the button of its type. Its look is InputFurnaceController.inputImages by type (NO_TYPE the last).
/// </summary>
public class PiezaFurnace : MonoBehaviour {

    public int id;
    public PiezaFurnaceType type = PiezaFurnaceType.NO_TYPE;
    public SpriteRenderer piezaImage;
    public GameObject selectedGameObject;

    void Start()
    {
        ChangeImage(type);
        selectedGameObject.SetActive(false);
    }

    void OnMouseDown()
    {
        DoSelect();
    }

    public void ChangeImage(PiezaFurnaceType newType)
    {
        type = newType;
        piezaImage.sprite = InputFurnaceController.instance.inputImages[(int)newType];
    }

    public void DoSelect()
    {
        // The controller first unselects the part selected before, which may be this one.
        InputFurnaceController.instance.OnPiezaPressed(id);
        selectedGameObject.SetActive(true);
    }

    public void DoUnSelect()
    {
        selectedGameObject.SetActive(false);
    }
}
