using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Changes scenes. It answers ChangeSceneEvent (a build index): the screen fades to black, the
/// scene loads and fades in again. Leaving the loading screen (scene 4), the next scene loads
/// behind it and starts when LoadingController.allowStart is set (a tap). The scenes follow the
/// change through SceneEvent(type, id):
///   (3, old) the old scene is about to fade out; the loading screen answers DoFadeOutLoadingScreen
///   (2, old) the screen is black, the old scene ends
///   (0, new) the new scene is loaded; its controller asks DoFadeIn (else the fade in comes by
///            itself two frames later)
///   (1, new) the fade in has ended: the scene may play.
/// Scenes loaded straight through SceneManager get (0) and (1) as well.
/// </summary>
public class FadeController : MonoBehaviour
{
	public const int LOADING_SCENE = 4;

	public static FadeController instance;

	/// <summary>
	/// The black image over everything, on a child of this object.
	/// </summary>
	public Image fadeImage;
	public float fadeTime = 0.5f;
	/// <summary>
	/// From the scene change asked until the new scene is loaded.
	/// </summary>
	[HideInInspector] public bool isLoading;

	private Coroutine loadingRoutine;
	private Coroutine fadeInRoutine;
	private float alpha;
	private bool fadeInRequested;
	private bool hideLoadingScreen;
	private bool asyncLoadKilled;

	private void Awake()
	{
		if (FindObjectsOfType(typeof(FadeController)).Length > 1 && instance != null)
		{
			if (instance != this)
			{
				Destroy(this.gameObject);
			}
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);
		SetAlpha(0f);

		SceneManager.sceneLoaded += OnSceneLoaded;
		EventManager.Instance.AddListener<ChangeSceneEvent>(OnChangeSceneEvent);
	}

	private void OnDestroy()
	{
		if (instance != this)
		{
			return;
		}

		SceneManager.sceneLoaded -= OnSceneLoaded;
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<ChangeSceneEvent>(OnChangeSceneEvent);
		}
	}

	public int GetCurrentScene()
	{
		return SceneManager.GetActiveScene().buildIndex;
	}

	/// <summary>
	/// Fades the new scene in, then raises its SceneEvent type 1. Only the first call per scene
	/// counts; calls during a change are for the scene being left and are ignored.
	/// </summary>
	public void DoFadeIn(bool instant)
	{
		if (isLoading || fadeInRequested)
		{
			return;
		}

		fadeInRequested = true;
		fadeInRoutine = StartCoroutine(FadeIn(instant ? 0f : fadeTime, GetCurrentScene()));
	}

	/// <summary>
	/// The loading screen goes out with the fade to black that follows, and is hidden behind it.
	/// </summary>
	public void DoFadeOutLoadingScreen()
	{
		hideLoadingScreen = true;
	}

	/// <summary>
	/// Stops the change under way (the load behind the loading screen); the next ChangeSceneEvent
	/// loads straight.
	/// </summary>
	public void KillCouroutineAsynchLoad()
	{
		if (loadingRoutine != null)
		{
			StopCoroutine(loadingRoutine);
			loadingRoutine = null;
		}
		asyncLoadKilled = true;
		isLoading = false;
	}

	private void OnChangeSceneEvent(ChangeSceneEvent e)
	{
		// One change at a time: a second request while loading (several callers ask for the
		// menu on quitting) is dropped.
		if (isLoading)
		{
			GameCore.Log("[FadeController] Scene " + e.sceneToLoad + " asked while loading: ignored");
			return;
		}

		// A fade in still running belongs to the scene being left.
		if (fadeInRoutine != null)
		{
			StopCoroutine(fadeInRoutine);
			fadeInRoutine = null;
		}

		isLoading = true;
		loadingRoutine = StartCoroutine(ChangeScene(e.sceneToLoad));
	}

	private IEnumerator ChangeScene(int sceneToLoad)
	{
		int currentScene = GetCurrentScene();
		AsyncOperation asyncLoad = null;

		if (currentScene == LOADING_SCENE && LoadingController.instance != null && !asyncLoadKilled)
		{
			// A tap from before the loading screen doesn't count.
			LoadingController.instance.allowStart = false;
			asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad);
			asyncLoad.allowSceneActivation = false;
			while (asyncLoad.progress < 0.9f)
			{
				yield return null;
			}

			LoadingController.instance.LoadingFinished();
			while (!LoadingController.instance.allowStart)
			{
				yield return null;
			}
		}

		hideLoadingScreen = false;
		EventManager.Instance.TriggerEvent(new SceneEvent(3, currentScene));
		yield return Fade(1f, fadeTime);

		EventManager.Instance.TriggerEvent(new SceneEvent(2, currentScene));
		if (hideLoadingScreen && LoadingController.instance != null)
		{
			LoadingController.instance.DisableLoadingScreen();
		}

		loadingRoutine = null;
		if (asyncLoad != null)
		{
			asyncLoad.allowSceneActivation = true;
		}
		else
		{
			// The intro is where a restart begins (a chapter, the game): the story the game
			// scenes kept goes, as on the way back through the menu.
			if (sceneToLoad == 3 && PersistentDataController.instance != null)
			{
				PersistentDataController.instance.GameCleanup();
			}
			SceneManager.LoadScene(sceneToLoad);
		}
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (mode != LoadSceneMode.Single)
		{
			return;
		}

		isLoading = false;
		asyncLoadKilled = false;
		fadeInRequested = false;
		StartCoroutine(StartScene(scene.buildIndex));
	}

	private IEnumerator StartScene(int buildIndex)
	{
		// The scene's objects run Start first, so their listeners are in place.
		yield return null;
		EventManager.Instance.QueueEvent(new SceneEvent(0, buildIndex));

		yield return null;
		yield return null;
		if (!fadeInRequested && GetCurrentScene() == buildIndex)
		{
			DoFadeIn(false);
		}
	}

	private IEnumerator FadeIn(float duration, int buildIndex)
	{
		yield return Fade(0f, duration);
		EventManager.Instance.QueueEvent(new SceneEvent(1, buildIndex));
	}

	private IEnumerator Fade(float target, float duration)
	{
		float start = alpha;
		for (float time = 0f; time < duration; time += Time.deltaTime)
		{
			SetAlpha(Mathf.Lerp(start, target, time / duration));
			yield return null;
		}
		SetAlpha(target);
	}

	private void SetAlpha(float value)
	{
		alpha = value;
		if (fadeImage != null)
		{
			Color color = fadeImage.color;
			color.a = value;
			fadeImage.color = color;
			fadeImage.enabled = value > 0f;
		}
	}
}
