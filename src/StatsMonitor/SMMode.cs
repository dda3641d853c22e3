namespace StatsMonitor
{
    /// <summary>
    /// Enumeration of use mode: Active (default), Passive, and Inactive. 
    /// <p>Use me as "config.Mode".</p>
    /// <p>See [SMMode](SMMode.html).</p>
    /// <p>Examples: [Case 23](../manual/StatsMonitor-Example-Mode.html).</p>
    /// </summary>
    public enum SMMode : byte
    {
        /// <summary>Draw text, no user interaction.Default.</summary>
        Active,
        /// <summary>Does not prepare monitor for later rendering.</summary>
        Inactive,
        /// <summary>No rendering, but responds to gestures.</summary>
        Passive
    }
}
