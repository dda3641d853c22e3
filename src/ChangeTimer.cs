/*
 * Switches a timer display between two modes, showing one mode's label and object and hiding the
 * other's. OnEnable reapplies the current mode, which starts as STAY, the enum default.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTimer : MonoBehaviour
{
    private enum TimerType {
        STAY,AWAY
    }

    public Text timerText;
    public GameObject stayTimer;
    public GameObject awayTimer;
    private TimerType currentType;

    void OnEnable() {
        SetTimer(currentType);
    }

    public void TimerPressed() {
        // Each press flips the mode, so two presses return to the first one.
        if(currentType==TimerType.STAY) {
            currentType=TimerType.AWAY;
        }
        else {
            currentType=TimerType.STAY;
        }

        SetTimer(currentType);
    }

    private void SetTimer(TimerType type) {
        switch(type) {
            case TimerType.STAY:
                timerText.text="STAYED";
                stayTimer.SetActive(true);
                awayTimer.SetActive(false);
                break;
            case TimerType.AWAY:
                timerText.text="AWAY";
                stayTimer.SetActive(false);
                awayTimer.SetActive(true);
                break;
        }
    }
}
