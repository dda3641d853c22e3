/*
 * Runs the persistent loading screen. It animates the loading dots, switches to the loaded text
 * once LoadingFinished is called, and sets allowStart when the player taps or presses the
 * controller button. One instance survives scene loads and reacts to SceneEvents with id 4. Each
 * frame it also sizes the warning background to its text and places the warning block under the
 * decisions text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    public static LoadingController instance;
    public GameObject loadingCanvas;
    public Text loadingText;
    public Text warningText;
    public Text decisionsText;
    public Image backgroundWaring;
    public GameObject warningHolder;
    [HideInInspector]
    public bool allowStart;

    public float K_DOTS_FREQUENCY = 0.5f;

    private int numDots;
    private string loadingString;
    private string loadedString;

    private float dotsTimer;

    private bool isLoading = true;
    private bool canStartPlaying = false;

    private RectTransform backgroundWarningRectTrans;
    private RectTransform textWarningRectTrans;
    private RectTransform decisionTextRectTrans;
    private float MAX_WAITING_TIME = 5;
    private float deltaHeight = 4f;

    private void Awake()
    {
        // A later copy is destroyed, and the first one stays as instance.
        if (FindObjectsOfType(typeof(LoadingController)).Length > 1 && instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Both strings are fetched once here and reused by CycleDots.
        loadingString = I2.Loc.LocalizationManager.GetTermTranslation("Loading/[LOADING]");
        loadedString = I2.Loc.LocalizationManager.GetTermTranslation("Loading/[LOADED]");
        
        if (EventManager.Instance != null)
        {
            EventManager.Instance.AddListener<SceneEvent>(this.OnSceneEvent);
        }

        backgroundWarningRectTrans = backgroundWaring.GetComponent<RectTransform>();
        textWarningRectTrans = warningText.GetComponent<RectTransform>();
        decisionTextRectTrans = decisionsText.GetComponent<RectTransform>();
    }

    void OnDestroy()
    {
        //Remove all Listeners after Destroy from EventManager
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<SceneEvent>(this.OnSceneEvent);
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The dots advance 0, 1, 2, 3, 0 every K_DOTS_FREQUENCY seconds. Once canStartPlaying is
        // set, ticking continues only until numDots reaches 3, and any tick in that window writes
        // the loaded text.
        if (isLoading && (!canStartPlaying || numDots != 3))
        {
            dotsTimer += Time.deltaTime;
            if (dotsTimer > K_DOTS_FREQUENCY)
            {
                dotsTimer = 0f;
                numDots++;
                if (numDots > 3)
                {
                    numDots = 0;
                }
                CycleDots();
            }
        }

        // Accepted only after LoadingFinished. It cancels a pending ForceStart invoke so that call
        // cannot set allowStart again later.
        if (canStartPlaying && Input.GetMouseButtonDown(0))
        {
            CancelInvoke("ForceStart");
            allowStart = true;
            GeneralAudioHolder.instance.PlayEffect("feedback_tick1", 0.5f, false, 1f);
        }
        
        float xSizeAux = textWarningRectTrans.sizeDelta.x;
        float ySizeAux = textWarningRectTrans.rect.height; 
        ySizeAux = ySizeAux + deltaHeight;
        // The background keeps the text's width and takes its current height plus 4.
        backgroundWarningRectTrans.sizeDelta = new Vector2(xSizeAux, ySizeAux);

        // The holder's y is the decisions text's y minus its height minus 5.
        float holderYPosition = decisionTextRectTrans.transform.localPosition.y - decisionTextRectTrans.rect.height - 5f;
        warningHolder.transform.localPosition = new Vector3(warningHolder.transform.localPosition.x, holderYPosition, warningHolder.transform.localPosition.z);
    }

    void OnApplicationPause(bool pause)
    {
        // Runs on both pause and resume, since the flag is not checked. Only build index 4
        // triggers the abort, which stops async loading, ends play and queues scene 2.
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        bool isInLoading = sceneIndex == 4;

        if (isInLoading)
        {
            FadeController.instance.KillCouroutineAsynchLoad();

            PersistentDataController.instance.QuitPlayingCallback();
            EventManager.Instance.QueueEvent(new ChangeSceneEvent(2));
            GeneralAudioHolder.instance.StopMusicWithTransition(MusicTransitionTypes.FADE_IN_FADE_OUT, 1f);
        }
    }

    public void OnControllerButtonPressed()
    {
        if (canStartPlaying)
        {
            CancelInvoke("ForceStart");
            allowStart = true;
            GeneralAudioHolder.instance.PlayEffect("feedback_tick1", 0.5f, false, 1f);
        }
    }

    public void DisableLoadingScreen()
    {
        loadingCanvas.SetActive(false);
        isLoading = false;
    }

    public void LoadingFinished()
    {
        canStartPlaying = true;
    }

        

    void OnSceneEvent(SceneEvent e)
    {
        if (e.id == 4)
        {
            if (e.type == 0)
            {
                // Type 0 resets to the loading state and shows the canvas before fading in; types
                // other than 0, 1 and 3 are ignored.
                canStartPlaying = false;
                isLoading = true;
                CycleDots();
                loadingCanvas.SetActive(true);
                FadeController.instance.DoFadeIn(false);
            }
            else if (e.type == 1)
            {
                EventManager.Instance.QueueEvent(new ChangeSceneEvent(5));
            }
            else if (e.type == 3)
            {
                FadeController.instance.DoFadeOutLoadingScreen();
            }
        }
    }

    private void ForceStart()
    {
        allowStart = true;
    }

    private void CycleDots()
    {
        // Dots are appended only to the loading string; the loaded text is shown without dots.
        if (canStartPlaying)
        {
            loadingText.text = loadedString;
        }
        else
        {
            loadingText.text = loadingString;
            for (int i = 0; i < numDots; i++)
            {
                loadingText.text += ".";
            }
        }
    }
}
