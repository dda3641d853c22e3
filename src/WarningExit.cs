using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The exit corner of the interlude and puzzle scenes (the ExitCanvas prefab): its button opens the
/// exit question, and while the question is shown (isShow) the scenes ignore the gamepad. In a timed
/// interlude it also shows the time still to wait, as hours:minutes:seconds.
/// </summary>
public class WarningExit : MonoBehaviour {
    public static WarningExit instance;

    public GameObject exitPanel;
    public Text timeIntervalText;
    [HideInInspector] public bool isShow;

    private bool isTimeInterval;

    void Awake() {
        instance = this;
        exitPanel.SetActive(false);
        timeIntervalText.gameObject.SetActive(false);
    }

    void OnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }

    void Update() {
        if (isTimeInterval && InterludeController.instance != null) {
            int seconds = Mathf.Max(0, InterludeController.instance.remainingSeconds);
            timeIntervalText.text = string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
    }

    /// <summary>
    /// A timed interlude: the countdown is shown.
    /// </summary>
    public void ChangeToTimeInterval() {
        isTimeInterval = true;
        timeIntervalText.gameObject.SetActive(true);
    }

    /// <summary>
    /// A puzzle: only the exit, no countdown.
    /// </summary>
    public void ChangeToPuzzle() {
        isTimeInterval = false;
        timeIntervalText.gameObject.SetActive(false);
    }

    public void ShowExit() {
        isShow = true;
        exitPanel.SetActive(true);
    }

    public void HideExit() {
        isShow = false;
        exitPanel.SetActive(false);
    }

    /// <summary>
    /// Leaving saves the game (with the interlude's time left) and goes back to the menu.
    /// </summary>
    public void ConfirmExit() {
        HideExit();
        PersistentDataController.instance.QuitPlayingCallback();
    }
}
