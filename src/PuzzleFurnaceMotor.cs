/*
 * Plays the furnace motor's win animation with four stacked sprites. Start makes images 2 to 4
 * transparent. DoWin activates images 2, 3 and 4 and fades each in over one second, starting at 0
 * s, 1 s and 5 s. Image 1 stays as it was set in the scene.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class PuzzleFurnaceMotor : MonoBehaviour {
	public SpriteRenderer furnaceMotorImage1;
	public SpriteRenderer furnaceMotorImage2;
	public SpriteRenderer furnaceMotorImage3;
	public SpriteRenderer furnaceMotorImage4;

	private float FADE_SPEED = 1f;

	// Use this for initialization
	void Start () {
		SpriteRendererHelper.ChangeAlpha (furnaceMotorImage2, 0);
		SpriteRendererHelper.ChangeAlpha (furnaceMotorImage3, 0);
		SpriteRendererHelper.ChangeAlpha (furnaceMotorImage4, 0);
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void DoWin() {
        furnaceMotorImage2.gameObject.SetActive(true);
        furnaceMotorImage2.DOFade(1, FADE_SPEED);

        // DOVirtual.DelayedCall runs the lambda after the delay without a coroutine or a tween
        // target.
        DOVirtual.DelayedCall(1f, () => {
            furnaceMotorImage3.gameObject.SetActive(true);
            furnaceMotorImage3.DOFade(1, FADE_SPEED);
        });

        DOVirtual.DelayedCall(5f, () => {
            furnaceMotorImage4.gameObject.SetActive(true);
            furnaceMotorImage4.DOFade(1, FADE_SPEED);
        });
    }
}
