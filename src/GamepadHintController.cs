/*
 * Fades in a gamepad picture after a delay, then keeps blinking the stick sprites listed in
 * showHints. Start first makes the gamepad and every SpriteRenderer under controlsParentGameObject
 * transparent. It then runs ShowGamepad, which fades the gamepad in and, two seconds later, starts
 * ShowHintControls. That coroutine blinks each chosen stick with its own DOTween sequence, waits
 * for the blinks plus a pause, and repeats.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class GamepadHintController : MonoBehaviour
{
    public SpriteRenderer gamepadImage;
    public SpriteRenderer leftStick;
    public SpriteRenderer rightStick;

    public GameObject controlsParentGameObject;
    public Control[] showHints;

    public float appearAfterSeconds = 2f;
    public float controlsBlinkDuration = 0.5f;
    public float controlsBlinkSleep = 5f;
    public int blinksTotal = 3;

    public enum Control
    {
        LeftStick,
        RightStick
    }

    // Start is called before the first frame update
    void Start()
    {
        SetInitialAlpha();
        StartCoroutine(ShowGamepad());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Hide(bool fade)
    {

    }

    void SetInitialAlpha()
    {
        var tempColor = gamepadImage.color;
        tempColor.a = 0f;
        gamepadImage.color = tempColor;

        var spritesArray = controlsParentGameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (var sprite in spritesArray) {
            tempColor = sprite.color;
            tempColor.a = 0f;
            sprite.color = tempColor;
        }
    }

    IEnumerator ShowGamepad()
    {
        yield return new WaitForSeconds(appearAfterSeconds);
        // The fade to full opacity takes 0.4 s, so the 2 s wait below lets it finish before
        // ShowHintControls checks the gamepad's alpha.
        gamepadImage.DOFade(1f, 0.4f);

        yield return new WaitForSeconds(2f);
        StartCoroutine(ShowHintControls());
    }

    IEnumerator ShowHintControls()
    {
        // The loop repeats only while the gamepad is fully opaque, so any change to its alpha
        // stops the blinking after the current round.
        while (gamepadImage.color.a == 1) {
            foreach (Control control in showHints) {
                SpriteRenderer spriteRenderer = null;
                switch (control) {
                    case Control.LeftStick:
                        spriteRenderer = leftStick;
                        break;
                    case Control.RightStick:
                        spriteRenderer = rightStick;
                        break;
                }

                Sequence sequence = DOTween.Sequence();
                for (int i = 0; i < blinksTotal; i++) {
                    sequence.Append(spriteRenderer.DOFade(1f, controlsBlinkDuration));
                    sequence.Append(spriteRenderer.DOFade(0f, controlsBlinkDuration));
                }
                sequence.Play();
            }

            // With the defaults, 0.5 * 2 * 3 = 3 s of blinking plus 5 s of sleep means a new round
            // starts every 8 s. All selected sticks blink in parallel.
            float blinkDuration = (controlsBlinkDuration * 2 * blinksTotal);
            yield return new WaitForSeconds(blinkDuration + controlsBlinkSleep);
        }
    }
}
