using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clock of the time stayed with the character: the saved total, counting on while playing.
/// </summary>
public class ShowStayedTimeText : MonoBehaviour
{
	public Text timeText;

	void Start()
	{
		DoUpdateStayedTimeText();
		EventManager.Instance.AddListener<UpdateStayedTimeEvent>(OnUpdateStayedTimeEvent);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<UpdateStayedTimeEvent>(OnUpdateStayedTimeEvent);
		}
	}

	public void DoUpdateStayedTimeText()
	{
		timeText.text = Utils.TotalSecondsToFormattedTime(PlayerPrefsUtils.RetrieveTotalTimeStayed());
	}

	void OnUpdateStayedTimeEvent(UpdateStayedTimeEvent e)
	{
		timeText.text = Utils.TotalSecondsToFormattedTime(e.hours * 3600 + e.minutes * 60 + e.seconds);
	}
}
