// Scene 0, the boot, and the persistent objects the boot code expects (the general controller), with the main camera
// that each scene holds.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Boot: the persistent services, the platform layer and the boot screen, which starts the platform.</summary>
		static void Scene0()
		{
			GeneralController();
			MainCamera();
			BootScreen();
		}

		/// <summary>
		/// The persistent services on one object tagged GeneralController (each keeps itself across scene loads and a
		/// second copy destroys itself), the platform wrapper and the permissions panel.
		/// </summary>
		public static GameObject GeneralController()
		{
			if (EventManager.Instance != null) return EventManager.Instance.gameObject;
			GameObject general = Make("GeneralController");
			general.tag = "GeneralController";
			general.AddComponent<EventManager>();
			general.AddComponent<GameSettings>();
			TrophyController trophies = general.AddComponent<TrophyController>();
			trophies.endingCategory = Trophies("ENDINGS", trophies.totalEndings);
			trophies.roomCategory = Trophies("ROOMS", trophies.totalRooms);
			trophies.objectCategory = Trophies("OBJECTS", trophies.totalObjects);
			general.AddComponent<GameCompileProperties>();
			general.AddComponent<TimeController>();
			general.AddComponent<InternetConnectionStatus>();
			general.AddComponent<RandomizationController>();
			FadeController fade = general.AddComponent<FadeController>();
			GameObject fadeCanvas = UI("FadeCanvas", general.transform);
			fadeCanvas.AddComponent<Canvas>();
			fade.fadeImage = UI("FadeImage", fadeCanvas.transform).AddComponent<Image>();
			fade.fadeImage.color = Color.black;
			general.AddComponent<PersistentDataController>();
			Auto(general.AddComponent<LocalizationController>());
			general.AddComponent<AudioManager>();
			Auto(general.AddComponent<GeneralAudioHolder>());
			general.AddComponent<AnalyticsController>();
			general.AddComponent<InputController>();
			LoadingController loading = general.AddComponent<LoadingController>();
			loading.loadingCanvas = UI("loadingCanvas", general.transform);
			loading.loadingCanvas.AddComponent<Canvas>();
			loading.loadingCanvas.SetActive(false);
			loading.loadingText = UI("loadingText", loading.loadingCanvas.transform).AddComponent<Text>();
			loading.warningHolder = UI("warningHolder", loading.loadingCanvas.transform);
			loading.warningText = UI("warningText", loading.warningHolder.transform).AddComponent<Text>();
			loading.decisionsText = UI("decisionsText", loading.warningHolder.transform).AddComponent<Text>();
			loading.backgroundWaring = UI("backgroundWaring", loading.warningHolder.transform).AddComponent<Image>();
			Make("EventSystem", general.transform).AddComponent<EventSystem>();

			PlatformsWrapper platforms = Add<PlatformsWrapper>("PlatformsWrapper");
			AndroidPermissions permissions = Add<AndroidPermissions>("AndroidPermissions");
			permissions.educationalGroup.alpha = 0;
			permissions.deniedPermissionGroup.alpha = 0;
			return general;
		}

		/// <summary>A trophy category of count trophies, each with a placeholder image.</summary>
		public static TrophyCategory Trophies(string name, int count)
		{
			TrophyCategory category = new TrophyCategory { categoryName = name, trophies = new TrophyData[count] };
			for (int i = 0; i < count; i++) category.trophies[i] = new TrophyData { title = name + i, image = new Sprite(name + i) };
			return category;
		}

		/// <summary>The scene's camera, tagged MainCamera, with the brightness and pixel-scale components.</summary>
		public static Camera MainCamera()
		{
			GameObject go = Make("Main Camera");
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0, 0, -10);
			Camera camera = go.AddComponent<Camera>();
			go.AddComponent<GammaControl>();
			go.AddComponent<PerfectPixel>();
			return camera;
		}
	}
}
