namespace StatsMonitor
{
    /// <summary>
    /// Enumeration of theme: Default (default), Plain, Opaque, and Oblique. 
    /// <p>Use me as "config.Theme".</p>
    /// <p>See [SMTheme](SMTheme.html).</p>
    /// <p>Examples: [Case 14](../manual/StatsMonitor-Example-Theme.html).</p>
    /// </summary>
    public enum SMTheme : byte
    {
        /// <summary>
        /// Default is first and has value 0, so an unset byte field selects it.
        /// </summary>
        Default,
        Plain,
        Opaque,
        Oblique
    }
}
