namespace StatsMonitor
{
    /// <summary>
    /// Specifies the "baseness" of a View Configuration Path, determines how changes to a config
    /// affect other objects in the system.
    /// Currently Style and Layout are ordered by accessibility from outside code.
    /// </summary>
    enum SMViewInvalidationType : byte
    {
        /// <summary>
        /// This enum is internal because it has no access modifier. All invalidates more than
        /// Style, and Style more than Layout.
        /// </summary>
        All,
        Style,
        Layout
    }
}
