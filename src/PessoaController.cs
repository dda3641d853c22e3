/*
 * Shows a localized quote wrapped in quotation marks and fades it in. It then places the author
 * line under it, fades that in, holds for a time based on the quote's length, fades both out and
 * tells FlowController the sequence ended. The quote id comes from FlowController when an instance
 * exists, otherwise "1".
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PessoaController : MonoBehaviour {
    public Text sentence;
    public Text fernandoPessoa;

    private RectTransform rectTransform;
    private float pauseTime;

    private float SPEED = 5f;
    private float SPEED_FAST = 2f;

    void Start () {
        string sentenceIndex = "1";
        if (FlowController.instance != null) {
            sentenceIndex = FlowController.instance.pessoaSentenceID;
        }

        string _sentence = "\"" + I2.Loc.ScriptLocalization.Get("Pessoa/[PESSOA_" + sentenceIndex + "]") + "\"";
        float _char = _sentence.Length;
        // Hold time is one second per ten characters, with SPEED (5 s) as the minimum. A
        // 30-character quote holds 5 s; an 80-character one holds 8 s.
        pauseTime = _char/10f;

        if(pauseTime < SPEED) {
            pauseTime = SPEED;
        }

        sentence.text = _sentence;
        sentence.color = new Color(sentence.color.r, sentence.color.g, sentence.color.b, 0f);
        fernandoPessoa.color = new Color(fernandoPessoa.color.r, fernandoPessoa.color.g, fernandoPessoa.color.b, 0f);

        rectTransform = sentence.GetComponent<RectTransform>();

        float height = rectTransform.sizeDelta.y;

        StartCoroutine(ShowTexts());
	}

    IEnumerator ShowTexts() {
        yield return new WaitForSeconds(2f);

        sentence.DOFade(1, SPEED);

        yield return new WaitForSeconds(SPEED);

        // Read after the fade-in so the quote's layout has settled. The author line is set to
        // minus half the quote height; a quote 200 tall gives y = -100.
        float height = rectTransform.sizeDelta.y;
        RectTransform rt = fernandoPessoa.GetComponent<RectTransform>();
        float y = height * 0.5f * -1;
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y);

        fernandoPessoa.DOFade(1, SPEED);

        yield return new WaitForSeconds(pauseTime);

        fernandoPessoa.DOFade(0, SPEED_FAST);
        // The quote fades half a second after the author. The end of that tween triggers the
        // callback, so the whole fade-out takes 2.5 s.
        sentence.DOFade(0, SPEED_FAST).SetDelay(0.5f).OnComplete(onCompleteFadeOut);
    }

    void onCompleteFadeOut() {
        FlowController.instance.PessoaSentenceEnded();
    }
	
	void Update () {
		
	}
}
