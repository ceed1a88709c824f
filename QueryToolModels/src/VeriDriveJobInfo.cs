/*
 * Maps VeriDriveJobInfo rows recording, per job UUID, how many drives were chosen for verification
 * and how they were chosen.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("VeriDriveJobInfo", Lazy=true, Cache=CacheEnum.NonStrictReadWrite, Mutable=true)]
    public class VeriDriveJobInfo : WcModel<VeriDriveJobInfo>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// The selection method, a read-only lookup, is loaded at once by its own SELECT and is
        /// never cascaded.
        /// </summary>
        [BelongsTo("VeriDriveSelectionMethodId", Lazy=FetchWhen.Immediate, Cascade=CascadeEnum.None, Fetch=FetchEnum.Select)]
        public virtual VeriDriveSelectionMethod VeriDriveSelectionMethod { get; set; }

        [Property]
        public virtual string UUID { get; set; }

        /// <summary>
        /// Both drive counts are short, so each is limited to 32,767.
        /// </summary>
        [Property]
        public virtual short NumberOfDrivesSelected { get; set; }

        [Property]
        public virtual short TotalNumberOfDrivesAvailable { get; set; }

    }
}
