namespace StatsMonitor
{
    /// <summary>
    /// Enumeration of style: StatsOnly, Standard (default), Full, and Minimal. 
    /// <p>Use me as "config.Style".</p>
    /// <p>See [SMStyle](SMStyle.html).</p>
    /// <p>Examples: [Case 12](../manual/StatsMonitor-Example-Style.html).</p>
    /// </summary>
    public enum SMStyle : byte
    {
        /// <summary>No graphs or theme backrect, only text stats.</summary>
        Minimal,
        /// <summary>No graphs or theme backrect, only text stats.</summary>
        StatsOnly,
        /// <summary>Default</summary>
        Standard,
        /// <summary>Theme backrect on, all graphs and text stats on.</summary>
        Full
    }
}
