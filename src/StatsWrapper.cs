/// <summary>
/// Wrapper class for sharing code between platforms w/r/t stats
/// </summary>
public class StatsWrapper
{
    private static StatsWrapper _instance;
    /// <summary>
    /// Singleton instance
    /// </summary>
    public static StatsWrapper Instance 
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StatsWrapper();
            }
            return _instance;
        }
        private set { }
    }

    private IStatPlatform current;
    private StatsWrapper()
    {
        // The platform is read only once, on the first access to Instance, so
        // PlatformsWrapper.instance must be ready by then, and a later platformType change never
        // swaps the handler.
        switch(PlatformsWrapper.instance.platformType)
        {
#if UNITY_XBOXONE
            case Platform.XBOX:
                current = new XboxStats();
                break;
#endif
            // Every platform other than Xbox One falls back to GenericStats.
            default:
                current = new GenericStats();
                break;
        }
    }

    /// <summary>
    /// Get all stats for user
    /// </summary>
    public void GetUserStats()
    {
        current.GetAllStats();
    }

    /// <summary>
    /// Update one stat
    /// </summary>
    /// <param name="STAT_ID">Name of the stat</param>
    /// <param name="total">Total, not change, as a value</param>
    public void UpdateStat(string STAT_ID, int total)
    {
        // Callers pass the running total, not a delta, and it is forwarded unchanged.
        current.UpdateStat(STAT_ID, total);
    }

    /// <summary>
    /// Called when the current user logs out
    /// </summary>
    public void OnCurrentUserLoggedOut(int currentUserID)
    {
        current.OnCurrentUserLoggedOut(currentUserID);
    }

    /// <summary>
    /// Interface for platform-specific stat storage
    /// </summary>
    public interface IStatPlatform
    {
        void UpdateStat(string STAT_ID, int total);
        void GetAllStats();
        void OnCurrentUserLoggedOut(int currentUserID);
    }
}
