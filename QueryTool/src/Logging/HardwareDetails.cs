namespace QueryTool.Logging
{
    /// <summary>
    ///     Levels of hardware detail that can be reported.
    /// </summary>
    public enum HardwareDetails
    {
        /// <summary>
        /// Ordered from least to most detail; comparisons by value depend on this order.
        /// </summary>
        None,

        /// <summary>
        ///     Do not return disk status.  Windows XP option.
        /// </summary>
        NoDisks,

        /// <summary>
        ///     Only show disk info from the current hardware configuration.
        /// </summary>
        CurrentDiskOnly,

        /// <summary>
        ///     Minimal disk info, smart alerts.
        /// </summary>
        Short,

        /// <summary>
        ///     Show non-extended disk info as well as smart alerts.
        /// </summary>
        Full,

        /// <summary>
        ///     Show all disk info, all smart info, and even vendor info.
        /// </summary>
        Extended
    }

}
