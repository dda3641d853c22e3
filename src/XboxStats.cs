#if UNITY_XBOXONE
using UnityEngine;
using Users;
using UnityAOT;
using ConsoleUtils;
using TextSystems;

public class XboxStats : StatsWrapper.IStatPlatform {

	public XboxStats() {
	}
	
	public void GetAllStats()
	{
	}
	public string GetStat(string STAT_ID) {
		return string.Empty;
	}	
	public void UpdateStat(string STAT_ID, int total) {
	}

	public void OnCurrentUserLoggedOut(int currentUserID) {
	}

}
#endif
