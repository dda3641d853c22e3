/*
 * Drives the furnace lever. ActivateManivela raises the lever once, to Y 66. OnClickManivela asks
 * PuzzleFurnaceController to check the answer. If the answer is correct, the lever is pulled down
 * to Y 14 and raised again after a 0.5 s pause. A static instance lets the click button, the
 * gamepad controller and the input controller reach it.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class ManivelaFurnaceController : MonoBehaviour {

    public static ManivelaFurnaceController instance;

    public GameObject manivelaGO;

    private bool isActive;

    private float manivelaUpPosition = 66;
    private float manivelaDownPosition = 14;

    private float SPEED = 1f;

	// Use this for initialization
	void Awake () {
        if (FindObjectsOfType(typeof(ManivelaFurnaceController)).Length > 1 && instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }

        // This reset runs even on a duplicate that is being destroyed. The lever starts down and
        // inactive, keeping its X and Z.
        isActive = false;
        manivelaGO.transform.localPosition = new Vector3(manivelaGO.transform.localPosition.x, manivelaDownPosition, manivelaGO.transform.localPosition.z);
    }

    public void ActivateManivela() {
        // isActive is set back to false only in Awake, so every call after the first does nothing.
        if (!isActive) {
            isActive = true;
            manivelaGO.transform.DOLocalMoveY(manivelaUpPosition, SPEED).SetEase(Ease.InOutCirc);
        }
    }

    public void OnClickManivela() {
        // The check runs on every click, even while the lever is still down and inactive; only a
        // correct result animates the lever.
        bool isCorrect = PuzzleFurnaceController.instance.OnCheckPressed();
        if (isCorrect)
        {
            manivelaGO.transform.DOLocalMoveY(manivelaDownPosition, SPEED).SetEase(Ease.OutCirc).OnComplete(() => {
                manivelaGO.transform.DOLocalMoveY(manivelaUpPosition, SPEED).SetEase(Ease.InOutCirc).SetDelay(.5f);
            });
        }
    }
}
