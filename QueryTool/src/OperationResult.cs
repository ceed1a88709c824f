namespace QueryTool
{
    /// <summary>
    ///     Outcome of an operation.
    /// </summary>
    public enum OperationResult
    {
        /// <summary>
        /// Zero is the default, so an unset result reads as Unknown, not Success.
        /// </summary>
        Unknown = 0,
        Success = 1,
        Failure = 2,
    }
}
