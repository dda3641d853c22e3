/*
 * Forwards a mouse click on this object's collider to the lever controller's answer check.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class ManivelaFurnaceButton : MonoBehaviour {

    void OnMouseDown() {
        ManivelaFurnaceController.instance.OnClickManivela();
    }
}
