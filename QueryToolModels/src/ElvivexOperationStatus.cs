using System.ComponentModel;

namespace QueryToolModels
{
    /// <summary>
    /// Operation status
    /// </summary>
    public enum ElvivexOperationStatus
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Success
        /// </summary>
        Success = 1,

        /// <summary>
        /// Failure
        /// </summary>
        Failure = 2,

        /// <summary>
        /// Nothing to be done
        /// </summary>
        [Description("Empty Run")]
        EmptyRun = 3,

    }
}
