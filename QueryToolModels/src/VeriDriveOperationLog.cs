/*
 * Maps VeriDriveOperationLog rows, the result of one drive verification keyed by UUID. It records
 * the expected pattern, coverage, sector counts and byte errors found.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("VeriDriveOperationLog", Lazy=true, Cache=CacheEnum.NonStrictReadWrite, Mutable=true)]
    public class VeriDriveOperationLog : WcModel<VeriDriveOperationLog>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string Method { get; set; }

        [Property]
        public virtual string UUID { get; set; }

        /// <summary>
        /// Expected byte and percentages are stored as strings, so numeric comparison needs
        /// parsing.
        /// </summary>
        [Property]
        public virtual string ExpectedRepeatedByte { get; set; }

        [Property]
        public virtual string ExpectedPercentToVerify { get; set; }

        [Property]
        public virtual string ActualCandidatePercentVerified { get; set; }

        /// <summary>
        /// Sector counts use long because drive sector totals can exceed the int range.
        /// </summary>
        [Property]
        public virtual long UserAccessibleSectorsOnDrive { get; set; }

        [Property]
        public virtual long NumSectorsCheckedDuringVerification { get; set; }

        /// <summary>
        /// The skipped-sector counts at each end of the drive are int, unlike the long totals.
        /// </summary>
        [Property]
        public virtual int SkippedSectorsAtBeginning { get; set; }

        [Property]
        public virtual int SkippedSectorsAtEnd { get; set; }

        [Property]
        public virtual long DriveByteErrorsDetected { get; set; }
    }
}
