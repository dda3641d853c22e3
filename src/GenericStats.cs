/*
 * Stats platform stub whose fetch, logout and update calls all do nothing.
 */
using UnityEngine;

public class GenericStats : StatsWrapper.IStatPlatform
{
    public GenericStats()
    {
        
    }

    public void GetAllStats()
    {
    }

	public void OnCurrentUserLoggedOut(int currentUserID)
	{
	}

    public void UpdateStat(string STAT_ID, int total)
    {
    }
}
