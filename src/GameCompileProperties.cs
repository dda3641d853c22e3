using UnityEngine;

/// <summary>
/// The flags of this build, set on the persistent GeneralController.
/// </summary>
public class GameCompileProperties : MonoBehaviour
{
	public static GameCompileProperties instance;

	/// <summary>
	/// Debug keys in game (U gives the next inventory item).
	/// </summary>
	public bool isDebugBuild;
	/// <summary>
	/// The debug loaders of the main menu (puzzles, chapters).
	/// </summary>
	public bool isPuzzleLoaderVisible;
	public bool isChapterLoaderVisible;
	/// <summary>
	/// A build that ends on a thanks-for-playing screen after chapter maxChapters.
	/// </summary>
	public bool showThanksForPlaying;
	public int maxChapters = 24;

	private void Awake()
	{
		if (FindObjectsOfType(typeof(GameCompileProperties)).Length > 1 && instance != null)
		{
			if (instance != this)
			{
				Destroy(this.gameObject);
			}
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
}
