namespace QueryTool.Logging
{
    /// <summary>
    ///     Possible types of reports to generate.
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// No explicit values; reordering changes any stored or parsed numbers.
        /// </summary>
        Xml,
        Pdf,
        Html,
        Csv
    }
}
