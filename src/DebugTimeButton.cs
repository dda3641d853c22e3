/*
 * Simulates time passing by moving the stored last-session end date back by hoursToAdd hours, then
 * having TimeController recompute the time away; nothing happens when no end date is stored.
 */
using UnityEngine;
using System;

public class DebugTimeButton : MonoBehaviour
{
    public int hoursToAdd;

    public void ForceAddTime()
    {
        string lastSessionEndDateString = PlayerPrefsUtils.RetrieveLastSessionEndDate();

        if (lastSessionEndDateString != "Unset")
        {
            long millisecondsTime = System.Convert.ToInt64(lastSessionEndDateString);
            DateTime lastSessionEndDateTime = DateTime.FromBinary(millisecondsTime);
            lastSessionEndDateTime = lastSessionEndDateTime.AddHours(-(double)hoursToAdd);
            PlayerPrefsUtils.StoreLastSessionEndDate(lastSessionEndDateTime.ToBinary().ToString());

            TimeController.instance.InitializeTimeAway();
        }
    }
}
