/*
 * Gives the game one shared point for playing named sound effects and music. Callers pass a string
 * id, and each method maps it through a fixed switch to an inspector-assigned clip. An unknown id
 * falls back to loading a clip by that name from Resources. Playback itself goes to the static
 * AudioManager. The class tracks the current music id so a repeated PlayMusic call does not
 * restart the same track.
 */
using UnityEngine;

public class GeneralAudioHolder : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to run Awake. Later callers reach the holder through this static
    /// field.
    /// </summary>
    public static GeneralAudioHolder instance;
    const string PATH = "Sound/";
    /// <summary>
    /// Resources-relative folder for effects; "Sound/" plus "Effects/" gives "Sound/Effects/".
    /// </summary>
    const string PATH_EFFECT = PATH + "Effects/";

    void Awake() {
        // A second holder destroys its whole game object, not only this component, so anything
        // else on that object goes too. The return keeps it from replacing the existing static
        // reference.
        if (instance != null && instance != this) {
            Debug.LogWarning("Multiple instances of GeneralAudioHolder. Destroying this one.");
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    /// <summary>
    /// Returns the assigned clip for a known id, or loads one by name otherwise. The case list must
    /// stay in step with PlayEffect's, or the two methods will resolve the same id to different
    /// clips.
    /// </summary>
    public AudioClip GetAudioClip(string soundId) {
        switch (soundId) {
            case "key_1":
                return key1_Effect;
            case "key_2":
                return key2_Effect;
            case "key_3":
                return key3_Effect;
            case "key_4":
                return key4_Effect;
            case "key_5":
                return key5_Effect;
            case "key_6":
                return key6_Effect;
            case "key_7":
                return key7_Effect;
            case "key_8":
                return key8_Effect;
            case "key_9":
                return key9_Effect;
            case "key_10":
                return key10_Effect;
            case "key_11":
                return key11_Effect;
            case "key_12":
                return key12_Effect;
            case "key_13":
                return key13_Effect;
            case "key_selector":
                return keySelector_Effect;
            case "cursor":
                return cursor_Effect;
            case "tecla_enter":
                return teclaEnter_Effect;
            case "Stay_Keyboard_appears":
                return keyboardAppears_Effect;
			case "Stay_User_response":
                return userResponse_Effect;
            case "feedback_tick1":
                return feedbackTick1_Effect;
            case "feedback_tick2":
                return feedbackTick2_Effect;
            case "keys_screen_v1":
                return keyScreen_Effect;
            case "keys_screen_delete":
                return keyScreenDelete_Effect;
            case "key_spacebar":
                return keySpace_Effect;
            case "chat_line":
                return chatLine_Effect;
            case "tab_change":
                return tabChange_Effect;
            case "new_item":
                return newItem_Effect;
            case "step_1":
                return step1_Effect;
            case "step_2":
                return step2_Effect;
            case "step_3":
                return step3_Effect;
            case "step_4":
                return step4_Effect;
            case "step_5":
                return step5_Effect;
            case "step_6":
                return step6_Effect;
        }

        // Fallback load. For example, soundId "door" loads "Sound/Effects/door". Resources.Load
        // gives null when no asset exists at that path, so callers can receive null.
        loadedClip = (AudioClip)Resources.Load(PATH_EFFECT + soundId);
        return loadedClip;
    }

    /// <summary>
    /// The delay runs as a coroutine on this component, so it is dropped if this game object is
    /// disabled or destroyed before the wait ends.
    /// </summary>
    public void PlayDelayedEffect(float delay, string soundId, float volume = 1, bool loop = false, float pitch = 1) {
        StartCoroutine(DoDelayedEffect(delay, soundId, volume, loop, pitch));
    }
    System.Collections.IEnumerator DoDelayedEffect(float delay, string soundId, float volume = 1, bool loop = false, float pitch = 1) {
        // WaitForSeconds uses scaled time, so a timeScale of zero holds the effect back
        // indefinitely.
        yield return new WaitForSeconds(delay);
        PlayEffect(soundId, volume, loop, pitch);
    }
    /// <summary>
    /// Mirrors GetAudioClip's mapping but plays the clip instead of returning it. Volume, loop and
    /// pitch pass through unchanged.
    /// </summary>
    public void PlayEffect(string soundId, float volume = 1, bool loop = false, float pitch = 1) {
        switch (soundId) {
            case "key_1":
                AudioManager.PlayEffect(key1_Effect, volume, loop, pitch);
                return;
            case "key_2":
                AudioManager.PlayEffect(key2_Effect, volume, loop, pitch);
                return;
            case "key_3":
                AudioManager.PlayEffect(key3_Effect, volume, loop, pitch);
                return;
            case "key_4":
                AudioManager.PlayEffect(key4_Effect, volume, loop, pitch);
                return;
            case "key_5":
                AudioManager.PlayEffect(key5_Effect, volume, loop, pitch);
                return;
            case "key_6":
                AudioManager.PlayEffect(key6_Effect, volume, loop, pitch);
                return;
            case "key_7":
                AudioManager.PlayEffect(key7_Effect, volume, loop, pitch);
                return;
            case "key_8":
                AudioManager.PlayEffect(key8_Effect, volume, loop, pitch);
                return;
            case "key_9":
                AudioManager.PlayEffect(key9_Effect, volume, loop, pitch); ;
                return;
            case "key_10":
                AudioManager.PlayEffect(key10_Effect, volume, loop, pitch);
                return;
            case "key_11":
                AudioManager.PlayEffect(key11_Effect, volume, loop, pitch);
                return;
            case "key_12":
                AudioManager.PlayEffect(key12_Effect, volume, loop, pitch);
                return;
            case "key_13":
                AudioManager.PlayEffect(key13_Effect, volume, loop, pitch);
                return;
            case "key_selector":
                AudioManager.PlayEffect(keySelector_Effect, volume, loop, pitch);
                return;
            case "cursor":
                AudioManager.PlayEffect(cursor_Effect, volume, loop, pitch);
                return;
            case "tecla_enter":
                AudioManager.PlayEffect(teclaEnter_Effect, volume, loop, pitch);
                return;
            case "Stay_Keyboard_appears":
                AudioManager.PlayEffect(keyboardAppears_Effect, volume, loop, pitch);
                return;
            case "Stay_User_response":
                AudioManager.PlayEffect(userResponse_Effect, volume, loop, pitch);
                return;
            case "feedback_tick1":
                AudioManager.PlayEffect(feedbackTick1_Effect, volume, loop, pitch);
                return;
            case "feedback_tick2":
                AudioManager.PlayEffect(feedbackTick2_Effect, volume, loop, pitch);
                return;
            case "keys_screen_v1":
                AudioManager.PlayEffect(keyScreen_Effect, volume, loop, pitch);
                return;
            case "keys_screen_delete":
                AudioManager.PlayEffect(keyScreenDelete_Effect, volume, loop, pitch);
                return;
            case "key_spacebar":
                AudioManager.PlayEffect(keySpace_Effect, volume, loop, pitch);
                return;
            case "chat_line":
                AudioManager.PlayEffect(chatLine_Effect, volume, loop, pitch);
                return;
            case "tab_change":
                AudioManager.PlayEffect(tabChange_Effect, volume, loop, pitch);
                return;
            case "new_item":
                AudioManager.PlayEffect(newItem_Effect, volume, loop, pitch);
                return;
            case "step_1":
                AudioManager.PlayEffect(step1_Effect, volume, loop, pitch);
                return;
            case "step_2":
                AudioManager.PlayEffect(step2_Effect, volume, loop, pitch);
                return;
            case "step_3":
                AudioManager.PlayEffect(step3_Effect, volume, loop, pitch);
                return;
            case "step_4":
                AudioManager.PlayEffect(step4_Effect, volume, loop, pitch);
                return;
            case "step_5":
                AudioManager.PlayEffect(step5_Effect, volume, loop, pitch);
                return;
            case "step_6":
                AudioManager.PlayEffect(step6_Effect, volume, loop, pitch);
                return;
        }

        // Unknown ids are loaded from "Sound/Effects/" on every call. If nothing is found, a null
        // clip is handed to AudioManager.
        loadedClip = (AudioClip)Resources.Load(PATH_EFFECT + soundId);
        AudioManager.PlayEffect(loadedClip, volume, loop, pitch);
    }

    /// <summary>
    /// Passes straight through to AudioManager. The fade duration is in whatever units AudioManager
    /// uses.
    /// </summary>
    public void SetMusicVolume(float newVolume, float time) {
        AudioManager.SetMusicVolume(newVolume, time);
    }

    /// <summary>
    /// Assigned in the inspector. An unassigned field stays null and is passed to AudioManager as
    /// is.
    /// </summary>
    public AudioClip key1_Effect, key2_Effect, key3_Effect, key4_Effect, key5_Effect, key6_Effect, key7_Effect, key8_Effect, key9_Effect, key10_Effect, key11_Effect, key12_Effect, key13_Effect, keySelector_Effect, cursor_Effect, teclaEnter_Effect, keyboardAppears_Effect, userResponse_Effect, feedbackTick1_Effect, feedbackTick2_Effect, keyScreen_Effect, keyScreenDelete_Effect, keySpace_Effect, chatLine_Effect, tabChange_Effect, newItem_Effect;
    public AudioClip step1_Effect, step2_Effect, step3_Effect, step4_Effect, step5_Effect, step6_Effect;

    /// <summary>
    /// The only two music clips resolved without a Resources load, under ids "death" and "puzzle".
    /// </summary>
    public AudioClip clipDeath, clipPuzzle;

    //Music
    public void PlayMusic(string musicId, float volume = -1, bool loop = true, int transitionType = 3, float transitionDuration = 0f, bool overrideCurrentCheck = false) {
        // Calling PlayMusic("puzzle") twice in a row plays once; the second call finds the id
        // already current and does nothing unless overrideCurrentCheck is true. Because
        // currentMusicId starts empty, PlayMusic("") is ignored without the override.
        if (overrideCurrentCheck || currentMusicId != musicId) {
            // The id is recorded before the clip is resolved, so even a failed Resources load
            // counts as current and blocks a retry with the same id.
            currentMusicId = musicId;
            switch (currentMusicId) {
                case "death":
                    AudioManager.PlayMusic(clipDeath, volume, loop, transitionType, transitionDuration);
                    return;
                case "puzzle":
                    AudioManager.PlayMusic(clipPuzzle, volume, loop, transitionType, transitionDuration);
                    return;
            }

            // Music ids load from a separate folder. For example, "theme" becomes
            // "Sound/Music/theme".
            loadedClip = (AudioClip)Resources.Load(PATH + "Music/" + currentMusicId);
            AudioManager.PlayMusic(loadedClip, volume, loop, transitionType, transitionDuration);
        }
    }

    public void StopMusicWithTransition(int transitionType = 3, float transitionDuration = 0f) {
        // Clearing the id lets the next PlayMusic call with the previous id start that track
        // again.
        currentMusicId = string.Empty;
        AudioManager.StopMusicWithTransition(transitionType, transitionDuration);
    }

    /// <summary>
    /// Paired with ResumeEffects, which asks AudioManager to restart the effects stopped here.
    /// </summary>
    public void PauseEffects() {
        AudioManager.StopAllEffects(false);
    }

    public void ResumeEffects() {
        AudioManager.RestartAllEffects();
    }

    public void StopMusic() {
        // Like StopMusicWithTransition, this clears the id so the same music can be requested
        // again.
        currentMusicId = string.Empty;
        AudioManager.StopMusic();
    }

    /// <summary>
    /// Scratch slot shared by the three fallback loads. It is overwritten on each load and only
    /// holds the last clip fetched by name.
    /// </summary>
    private AudioClip loadedClip;
    private string currentMusicId = string.Empty;
}
