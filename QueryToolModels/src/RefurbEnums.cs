/*
 * Defines enumerations of diagnostic kinds and erasure methods. Each member has a fixed integer
 * value, and most erasure methods also carry display text in a Description attribute.
 */
using System.ComponentModel;

namespace QueryToolModels
{
    public enum ElvivexDiagnosticType
    {
        /// <summary>
        /// Zero is the enum's default, so an uninitialized value reads as Unknown.
        /// </summary>
        Unknown = 0,
        Mobile = 1,
        Computer = 2,
        /// <summary>
        /// Only this diagnostic member carries a Description; the others have none.
        /// </summary>
        [Description("OnTheFly")] OTF = 3
    }

    public enum ElvivexErasureType
    {
        /// <summary>
        /// Unknown is again zero and has no Description.
        /// </summary>
        Unknown = 0,
        [Description("Logical sanitization")] LogicalSanitization = 1,
        [Description("Cryptographic sanitization")] CryptographicSanitization = 2,
        [Description("HMG Infosec Standard 5 Baseline")] BaselineOverwrite = 3,
        [Description("HMG Infosec Standard 5 Enhanced")] EnhancedOverwrite = 4,
        [Description("Factory reset")] FactoryReset = 5,
        [Description("Factory reset with data area overwrite")] EnhancedFactoryReset = 6,
        [Description("Computer erasure")] ComputerErasure = 7,
        [Description("Cryptographic sanitization - OS reset")] QuickEraseIOS = 8,
        [Description("Cryptographic sanitization - OS reinstall")] OSReinstallIOS = 9,
        [Description("Logical sanitization - device factory reset with validation")] FactoryResetWithValidation = 10,
        [Description("OS reset")] OsReset = 11,
        [Description("OS reinstall with reset")] OsReinstallIOSWithReset = 12,
        [Description("Erasure not supported")] UnsupportedReportOnly = 13
    }
}
