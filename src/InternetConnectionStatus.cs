using UnityEngine;

/// <summary>
/// Whether the network can be reached, as the engine reports it (the online menus need it).
/// </summary>
public class InternetConnectionStatus : MonoBehaviour
{
	public static InternetConnectionStatus instance;

	private void Awake()
	{
		if (FindObjectsOfType(typeof(InternetConnectionStatus)).Length > 1 && instance != null)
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

	public bool GetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
