using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clock of the whole time away from the character, counting on while away.
/// </summary>
public class ShowTotalAwayTimeText : MonoBehaviour
{
	public Text timeText;

	void Start()
	{
		DoResetAwayTimeText();
		EventManager.Instance.AddListener<UpdateAwayTimeEvent>(OnUpdateAwayTimeEvent);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<UpdateAwayTimeEvent>(OnUpdateAwayTimeEvent);
		}
	}

	/// <summary>
	/// Back to the saved total (zero after a wipe).
	/// </summary>
	public void DoResetAwayTimeText()
	{
		timeText.text = Utils.TotalSecondsToFormattedTime(PlayerPrefsUtils.RetrieveTotalTimeAway());
	}

	void OnUpdateAwayTimeEvent(UpdateAwayTimeEvent e)
	{
		timeText.text = Utils.TotalSecondsToFormattedTime(e.totalAwaySeconds);
	}
}
