/*
 * Types a chapter title and then its subtitle. DoShowChapterTitle stores the subtitle and starts
 * the title writer, and the first END_WRITING_EVENT after that starts DoSubTitle, which moves the
 * cursor marker and types the subtitle. subTitleShown is never reset, so the subtitle runs once
 * per component and the subtitle writer's own end event is ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShowChapterTitle : MonoBehaviour {

	public Text chapterTitleText;
	public SentenceWriter titleSentenceWriter;
	public Text chapterSubTitleText;
	public SentenceWriter subTitleSentenceWriter;

	private string subTitle;
	private bool subTitleShown;
	private float timeToWaitForSubtitle = 0.5f;

	void Awake () {
		EventManager.Instance.AddListener<SentenceUpdateEvent>(OnSentenceUpdateEvent);

	}

	void OnDestroy(){
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<SentenceUpdateEvent>(OnSentenceUpdateEvent);
		}
	}

	public float DoShowChapterTitle (string chapterTitle, string chapterSubTitle) {

		// Stored before the title starts, since DoSubTitle reads it once the title finishes.
		subTitle = chapterSubTitle;
		titleSentenceWriter.DoChapterWriting (chapterTitle);

		return 0;

	}

	public IEnumerator DoSubTitle () {

		// The marker moves to the subtitle line half a second after the title ends, and typing
		// starts half a second later.
		yield return new WaitForSeconds (timeToWaitForSubtitle);
		titleSentenceWriter.positionMarker.HideMarker ();

        // Sonido
        GeneralAudioHolder.instance.PlayEffect ("tecla_enter", 1f, false, 1.5f);

        subTitleSentenceWriter.gameObject.SetActive (true);
		subTitleSentenceWriter.positionMarker.ShowMarker ();
		yield return new WaitForSeconds (0.5f);
		subTitleSentenceWriter.DoChapterWriting (subTitle);

		yield return null;
	}

	void OnSentenceUpdateEvent (SentenceUpdateEvent e) {
		if (e.updateType == (int)SentenceUpdateEvent.SentenceUpdateState.END_WRITING_EVENT) {
			if (!subTitleShown) {
				subTitleShown = true;
				StartCoroutine(DoSubTitle ());
			}

		}
	}
}
