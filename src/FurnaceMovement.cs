/*
 * Drives one indicator sprite that fades in and out with DOTween and switches between its original
 * sprite, a red one and a green one. Start captures the sprite set in the scene as the default and
 * hides the renderer. Hide restores that default once its fade has finished.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class FurnaceMovement : MonoBehaviour {
	public Sprite redImage;
	public Sprite greenImage;
	SpriteRenderer sp;
	Sprite yellowImage;

    private float SPEED = 0.5f;

    void Start () {
		sp =  gameObject.GetComponent<SpriteRenderer>();
		yellowImage = sp.sprite;
		sp.enabled = false;
	}

	public void Show() {
		sp.enabled = true;
        SpriteRendererHelper.ChangeAlpha(sp, 0);
        sp.DOFade(1, SPEED);
    }

	public void Hide() {
		sp.DOFade(0, SPEED).OnComplete(() => {
            sp.enabled = false;
            sp.sprite = yellowImage;
        });
	}

	/// <summary>
	/// Any value other than "red" selects the green sprite.
	/// </summary>
	public void ChangeColor(string newColor) {
		if (newColor == "red") {
			sp.sprite = redImage;
		} else {
			sp.sprite = greenImage;
		}
	}					
}
