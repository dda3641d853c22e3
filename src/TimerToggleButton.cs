using UnityEngine;

/// <summary>
/// The stay/away clock button of the chat: each press switches the pixel-art timer between the
/// time stayed and the time away.
/// </summary>
public class TimerToggleButton : MonoBehaviour
{
    public enum TimerType {
        STAY, AWAY
    }

    public PixelArtTimerController timerController;
    private TimerType currentType = TimerType.STAY;

    void OnEnable() {
        currentType = TimerType.STAY;
    }

    public void TimerPressed() {
        currentType = currentType == TimerType.STAY ? TimerType.AWAY : TimerType.STAY;
        GeneralAudioHolder.instance.PlayEffect("tab_change");
        timerController.ChangeTo(currentType);
    }
}
