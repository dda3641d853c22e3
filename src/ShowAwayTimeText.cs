using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clock of this absence: the time away since the last session ended, that is the total time
/// away less the saved total.
/// </summary>
public class ShowAwayTimeText : MonoBehaviour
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

	public void DoResetAwayTimeText()
	{
		timeText.text = Utils.TotalSecondsToFormattedTime(0);
	}

	void OnUpdateAwayTimeEvent(UpdateAwayTimeEvent e)
	{
		timeText.text = Utils.TotalSecondsToFormattedTime(Mathf.Max(0, e.totalAwaySeconds - PlayerPrefsUtils.RetrieveTotalTimeAway()));
	}
}
