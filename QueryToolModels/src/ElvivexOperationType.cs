using System.ComponentModel;

namespace QueryToolModels
{
    /// <summary>
    /// Operation types
    /// </summary>
    public enum ElvivexOperationType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Switch
        /// </summary>
        Switch = 1,

        /// <summary>
        /// Erasure
        /// </summary>
        Erasure = 2,

        /// <summary>
        /// Diagnostics
        /// </summary>
        Diagnostics = 3,

        /// <summary>
        /// Verify
        /// </summary>
        Verify = 4,

        /// <summary>
        /// Stolen check
        /// </summary>
        [Description("Stolen check")]
        StolenCheck = 5,

        /// <summary>
        /// Workflow
        /// </summary>
        Workflow = 6,

        /// <summary>
        /// Software update
        /// </summary>
        [Description("Software update")]
        SoftwareUpdate = 7,

        /// <summary>
        /// Action
        /// </summary>
        Action = 8,

    }
}
