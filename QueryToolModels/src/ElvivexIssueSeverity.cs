namespace QueryToolModels
{
    /// <summary>
    /// Specifies the severity of the ELVIVEX issue
    /// </summary>
    public enum ElvivexIssueSeverity
    {
        /// <summary>
        /// Unknown issue
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Informative issue
        /// </summary>
        Informative = 1,

        /// <summary>
        /// Minor issue
        /// </summary>
        Minor = 2,

        /// <summary>
        /// Medium issue
        /// </summary>
        Medium = 3,

        /// <summary>
        /// Major issue
        /// </summary>
        Major = 4,

        /// <summary>
        /// Critical issue
        /// </summary>
        Critical = 5,
    }
}
