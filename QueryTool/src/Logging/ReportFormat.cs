namespace QueryTool.Logging
{
    /// <summary>
    ///     Describes how reports should be approached.
    /// </summary>
    public enum ReportFormat
    {
        /// <summary>
        ///     Report a row of data for each computer being queried.
        /// </summary>
        Standard,

        /// <summary>
        ///     Report a row showing possible results for each query field.
        /// </summary>
        Consolidated
    }
}
