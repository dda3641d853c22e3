/*
 * Plays sound effects in step with GAF cutscene animations. SetUpCutScene subscribes one callback
 * to dispatch events on a clip for a handful of known scene ids. The callback maps each event
 * parameter string to a named effect on GeneralAudioHolder. Scene ids not listed subscribe
 * nothing, and parameter strings not listed play nothing.
 */
using GAF.Core;
using System.Collections.Generic;
using UnityEngine;
using GAFInternal.Core;

public class CutScenesSoundFXController {

    void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// Each listed scene id subscribes the same callback with one or more numeric arguments: six
    /// for CS_5_1 and one for each of the others. The three CS_4_1 variants share one setup.
    /// </summary>
    public void SetUpCutScene(GAFMovieClip currentMovieClip, string sceneId) {
        switch (sceneId) {
            case "CS_4_1_a":
            case "CS_4_1_b":
            case "CS_4_1_c":
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 15);
                break;
            case "CS_5_1":
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 4);
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 46);
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 70);
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 133);
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 199);
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 212);
                break;
            case "CS_6_1_a":
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 15);
                break;
            case "CS_6_1_b":
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 1);
                break;
            case "CS_19_5":
                currentMovieClip.subscribeToDispatchEvent(customDispatchEventCallback, 319);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Walks every parameter in the event, so one event carrying several known strings plays
    /// several effects. Each effect uses the same playback arguments.
    /// </summary>
    void customDispatchEventCallback(List<string> _Parameters, GAFBaseClip _Clip) {
        for (int i = 0; i < _Parameters.Count; i++) {
            switch (_Parameters[i]) {
                case "OnCatAppears":
                    GeneralAudioHolder.instance.PlayEffect("cat_appears_from_dark", 1, false, 1);
                    break;
                case "OnBirdTweets":
                    GeneralAudioHolder.instance.PlayEffect("bird_tweets", 1, false, 1);
                    break;
                case "OnPatientTalking":
                    GeneralAudioHolder.instance.PlayEffect("patient_talking", 1, false, 1);
                    break;
                case "OnQuinnToPatient":
                    GeneralAudioHolder.instance.PlayEffect("quinn_to_patient", 1, false, 1);
                    break;
                case "OnQuinnWritesNote":
                    GeneralAudioHolder.instance.PlayEffect("quinn_writes_note", 1, false, 1);
                    break;
                case "OnPaperHitsFloor":
                    GeneralAudioHolder.instance.PlayEffect("paper_hits_floor", 1, false, 1);
                    break;
                case "OnQuinnCloseDoor":
                    GeneralAudioHolder.instance.PlayEffect("close_door", 1, false, 1);
                    break;
                case "OnOscarPlaysKey":
                    GeneralAudioHolder.instance.PlayEffect("oscar_plays_key", 1, false, 1);
                    break;
                case "OnBelialPurrKey":
                    GeneralAudioHolder.instance.PlayEffect("belial_purrs_key", 1, false, 1);
                    break;
                // This event's sound name differs from the event name; the mapping here is the
                // only link between the two.
                case "OnFinalWalkInCloset":
                    GeneralAudioHolder.instance.PlayEffect("mirrors_to_tunnel_fall", 1, false, 1);
                    break;
                default:
                    break;
            }

        }
    }
}
