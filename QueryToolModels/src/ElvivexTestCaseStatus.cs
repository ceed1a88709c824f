using System.ComponentModel;

namespace QueryToolModels
{
    /// <summary>
    /// Test case status
    /// </summary>
    public enum ElvivexTestCaseStatus
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Passed
        /// </summary>
        Passed = 1,

        /// <summary>
        /// Failure
        /// </summary>
        Failure = 2,

        /// <summary>
        /// Skipped
        /// </summary>
        Skipped = 3,

        /// <summary>
        /// Canceled
        /// </summary>
        Canceled = 4,

        /// <summary>
        /// Unexecuted
        /// </summary>
        Unexecuted = 5,

        /// <summary>
        /// Passed with issues
        /// </summary>
        [Description("Passed with issues")]
        PassedWithIssues = 6,
        
        /// <summary>
        /// Not implemented
        /// </summary>
        [Description("Not implemented")]
        NotImplemented = 7,

        /// <summary>
        /// Not supported
        /// </summary>
        [Description("Not supported")]
        NotSupported = 8,

        /// <summary>
        /// User Skipped
        /// </summary>
        [Description("User skipped")]
        SkippedByUser = 9,
    }
}
