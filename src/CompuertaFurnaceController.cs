/*
 * Animates a furnace gate sprite up and down with DOTween. DoOpen, which DoMove simply calls,
 * raises the gate to Y 107. Only when that tween completes does it bounce the gate back to the
 * closed Y of 21. DoWin also raises the gate, but after 0.75 s it bounces the gate down to Y -2
 * instead.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class CompuertaFurnaceController : MonoBehaviour {

    public SpriteRenderer compuertaFurnace;
    private float compuertaClosedY = 21;
    private float compuertaDownY = -2;
    private float compuertaOpenY = 107;
    private float SPEED = 1f;

    // Use this for initialization
    void Start () {
	}

    public void DoOpen()
    {
        compuertaFurnace.transform.DOLocalMoveY(compuertaOpenY, SPEED).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            compuertaFurnace.transform.DOLocalMoveY(compuertaClosedY, SPEED).SetEase(Ease.OutBounce);
        });
    }

    public void DoMove()
    {
        DoOpen();
    }

    public void DoWin()
    {
        compuertaFurnace.transform.DOLocalMoveY(compuertaOpenY, SPEED).SetEase(Ease.InOutCirc);
        compuertaFurnace.transform.DOLocalMoveY(compuertaDownY, SPEED).SetEase(Ease.OutBounce).SetDelay(.75f);
    }
}
