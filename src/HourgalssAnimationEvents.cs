/*
 * Hooks for the hourglass animation: one queues HourglassAnimationEnded for WinContent, and the
 * other plays the loading sound.
 */
using UnityEngine;

public class HourgalssAnimationEvents : MonoBehaviour
{


    public void OnAnimationEnds()
    {

        EventManager.Instance.QueueEvent(new HourglassAnimationEnded());
    }
    public void PlayLoadingSoundFX()
    {
        PuzzleTeletextController.instance.PlaySoundFx("puzzle_tv_loading");
    }

}
