/*
 * Sets up and plays the localized intro animation, then hands off to the next scene. Awake places
 * the camera, loads the animation prefab for the current language under holder, and registers an
 * end-of-clip trigger and a scene-event listener. A SceneEvent with id 3 then either fades in
 * (type 0) or starts playback after introDelay (type 1). Reaching the last frame, or the debug
 * hook, queues a scene change chosen by the stored game-finished flag.
 */
using System.Collections;
using GAF.Core;
using UnityEngine;

public class IntroController : MonoBehaviour
{
    public GameObject holder;
    
    private Vector3 cameraOrigin = new Vector3(0, 0, -300);
    
    private float introDelay;
    
    private GameObject introAnim;
    private GAFBakedMovieClip introAnimBaked;
    
    // Use this for initialization
    void Awake()
    {
        GameObject.FindGameObjectWithTag("MainCamera").transform.position = cameraOrigin;
        
        // Only ko, ja, ru and zh are used as they stand, zh-tw maps to zh_TW, and any other
        // language falls back to en. For example, "zh-tw" loads
        // Prefabs/Intro/intro_animation_zh_TW.
        var chosenLanguage = "en";
        switch (LocalizationController.instance.currentLanguage)
        {
            case "ko":
            case "ja":
            case "ru":
            case "zh":
                    chosenLanguage = LocalizationController.instance.currentLanguage;
                    break;
            case "zh-tw":
                    chosenLanguage = "zh_TW";
                    break;
        }
        introAnim = Instantiate(Resources.Load("Prefabs/Intro/intro_animation_" + chosenLanguage)) as GameObject;
        
        introAnim.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
        introAnim.transform.SetParent(holder.transform, false);
        introAnim.transform.localPosition = new Vector3(-116, 57, 0f);
        introAnimBaked = introAnim.GetComponent<GAF.Core.GAFBakedMovieClip>();
        // The trigger sits on the frame-count index, so OnEnd fires when playback reaches the end
        // of the clip.
        introAnimBaked.addTrigger(OnEnd, introAnimBaked.getFramesCount());        

        EventManager.Instance.AddListener<SceneEvent>(OnSceneEvent);
    }
    

    // Use this for initialization
    void Start () {

        if (GameSettings.instance.isDebugMode)
        {
            introDelay = 0;
        }
    }

    void OnDestroy()
    {
        //Remove all Listeners after Destroy from EventManager
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<SceneEvent>(OnSceneEvent);
        }
    }

    void OnSceneEvent(SceneEvent e)
    {
        if (e.id == 3)
        {
            if (e.type == 0)
            {
                FadeController.instance.DoFadeIn(false);
            }else if (e.type == 1)
            {
                StartCoroutine(DelayedPlayIntro(introDelay));
            }
        }
    }

    void OnEnd(GAFInternal.Core.GAFBaseClip obj)
    {
        MoveToLoadingScene();
    }

    IEnumerator DelayedPlayIntro(float delay)
    {
        yield return new WaitForSeconds(delay);
        introAnimBaked.play();
    }

    
    public void DebugPlaybackSceneEnded()
    {
        MoveToLoadingScene();
    }

    private void MoveToLoadingScene()
    {
            // A stored value of exactly 1 selects scene 2, and any other value selects scene 4.
            if (PlayerPrefsUtils.RetrieveIsGameFinished() == 1)
            {
                EventManager.Instance.QueueEvent(new ChangeSceneEvent(2));
            }
            else
            {
                EventManager.Instance.QueueEvent(new ChangeSceneEvent(4));
            }
    }
}
