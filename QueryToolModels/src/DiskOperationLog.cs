/*
 * Maps one disk wipe or test operation from the DiskOperationLog table. It records timing, pass
 * counts per erase method, HPA/DCO/security flags, sector counts and SMART status. It links to the
 * HardDisk, the operation type, two NIST method types and a TPM action. CustomFields and SmartInfo
 * rows are child collections saved along with the log. JobFields, PreTestLog, VeriDriveOperation
 * and VeriDriveJob are not mapped; each read of them issues a query through ActiveRecordMediator,
 * matching on JobUUID, Id or UUID.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using NHibernate.Criterion;

namespace QueryToolModels
{
    [ActiveRecord("DiskOperationLog", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class DiskOperationLog : WcModel<DiskOperationLog>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property] public virtual DateTime StartTime { get; set; }
        [Property] public virtual DateTime EndTime { get; set; }
        [Property]
        public virtual string CustomComputerId { get; set; } = "";

        [Property]
        public virtual string CustomField { get; set; } = "";

        /// <summary>
        /// With Cascade None, saving the log never saves the referenced type, so the row it points
        /// to must already exist in its table.
        /// </summary>
        [BelongsTo("DiskOperationTypeId", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Select, Cascade = CascadeEnum.None)]
        public virtual DiskOperationType DiskOperationType { get; set; } = new DiskOperationType();
        /// <summary>
        /// Cascade All saves, updates and deletes the CustomFields children together with this log.
        /// BatchSize 100 lets NHibernate load the collections of up to 100 logs in one query.
        /// </summary>
        [HasMany(Lazy = true, Cache = CacheEnum.NonStrictReadWrite, BatchSize = 100, Cascade = ManyRelationCascadeEnum.All)]
        public virtual IList<CustomFields> CustomFields { get; set; } = new List<CustomFields>();
        [Property] public virtual string NistMethodTypeReason { get; set; } = "";
        [Property] public virtual string FailureReason { get; set; } = "";
        [Property]
        public virtual string Username { get; set; } = "";

        /// <summary>
        /// Computed, not stored: EndTime minus StartTime. For example, 10:00 to 10:45 gives 45
        /// minutes; the result is negative if EndTime is earlier.
        /// </summary>
        public virtual TimeSpan Duration
        {
            get
            {
                return EndTime - StartTime;
            }
        }

        [Property] public virtual string PatternName { get; set; }

        [Property] public virtual byte NumPasses { get; set; }

        /// <summary>
        /// Runs a new query on every read, so callers that loop over it should keep the result. All
        /// logs sharing a JobUUID get the same rows.
        /// </summary>
        public virtual IList<JobUserFields> JobFields
        {
            get
            {
                DetachedCriteria criteria = DetachedCriteria.For<JobUserFields>();
                // SetCacheable lets NHibernate's query cache answer repeated lookups when that
                // cache is enabled; here and in the getters below.
                criteria.SetCacheable(true);
                criteria.Add(Restrictions.Eq("JobUUID", JobUUID));
                return ActiveRecordMediator<JobUserFields>.FindAll(criteria);
            }
        }

        [Property] public virtual string Tool { get; set; } = "";

        [Property] public virtual string Kernel { get; set; } = "";
        [Property] public virtual bool Success { get; set; }

        [Property]
        public virtual string SmartOverallPre { get; set; } = "";

        [Property]
        public virtual string SSDSuportLevel { get; set; } = "";

        [Property]
        public virtual string SmartOverallPost { get; set; } = "";

        /// <summary>
        /// Holds the SMART attribute rows. Each SmartInfo child points back through its
        /// DiskOperationLog property, and Cascade All saves and deletes the children with this log.
        /// </summary>
        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize = 100, Cascade = ManyRelationCascadeEnum.All)]
        public virtual IList<SmartInfo> SmartInfo { get; set; } = new List<SmartInfo>();

        /// <summary>
        /// Unlike the type links, Cascade All here means saving or deleting the log also saves or
        /// deletes the HardDisk it references.
        /// </summary>
        [BelongsTo("HardDiskId", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join, Cascade = CascadeEnum.All)]
        public virtual HardDisk HardDisk { get; set; }

        [Property] public virtual int Errors { get; set; }

        [Property] public virtual int DirtySectors { get; set; }

        [Property]
        public virtual string UUID { get; set; } = "";

        [Property]
        public virtual string JobUUID { get; set; } = "";

        [Property]
        public virtual string GroupUUID { get; set; } = "";

        [Property]
        public virtual string Verification { get; set; } = "";

        [BelongsTo("TpmAction", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Select, Cascade = CascadeEnum.None)]
        public virtual TpmActionType TpmActionType { get; set; }

        /// <summary>
        /// Returns the first PreTestLog whose DiskOperationLog has this log's Id, or null when none
        /// matches.
        /// </summary>
        public virtual PreTestLog PreTestLog
        {
            get
            {
                DetachedCriteria criteria = DetachedCriteria.For<PreTestLog>();
                criteria.SetCacheable(true);
                criteria.Add(Restrictions.Eq("DiskOperationLog.Id", Id));
                return ActiveRecordMediator<PreTestLog>.FindFirst(criteria);
            }
        }

        [Property] public virtual bool HpaFound { get; set; }

        [Property] public virtual bool HpaRemoved { get; set; }

        [Property] public virtual short SecureErasePasses { get; set; }

        [Property] public virtual bool DcoFound { get; set; }

        [Property] public virtual bool DcoRemoved { get; set; }

        [Property] public virtual bool DcoLocked { get; set; }

        [Property] public virtual bool DcoLockRemoved { get; set; }

        [Property] public virtual bool AmaxFound { get; set; }

        [Property] public virtual bool AmaxRemoved { get; set; }

        /// <summary>
        /// Sector counts use long because they can exceed the int range on large disks; the same
        /// holds for SectorsOverwritten and SectorsNotOverwritten.
        /// </summary>
        [Property] public virtual long SectorsVerified { get; set; }

        [Property] public virtual short SanitizeDeviceCryptoErasePasses { get; set; }

        [Property] public virtual short SanitizeDeviceBlockErasePasses { get; set; }

        [Property] public virtual short SanitizeDeviceOverwritePasses { get; set; }

        [Property] public virtual short OpalCryptoErasePasses { get; set; }

        [Property] public virtual short TrimPasses { get; set; }

        [Property]
        public virtual string SecurityCode { get; set; } = "";

        /// <summary>
        /// This link and NISTRequiredMethodType point into the same NISTMethodType table through
        /// separate columns; neither is saved through this log.
        /// </summary>
        [BelongsTo("NISTMethodTypeId", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Select, Cascade = CascadeEnum.None)]
        public virtual NISTMethodType NISTMethodType { get; set; }

        [BelongsTo("NISTRequiredMethodTypeId", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Select, Cascade = CascadeEnum.None)]
        public virtual NISTMethodType NISTRequiredMethodType { get; set; }

        [Property] public virtual bool SecurityLocked { get; set; }

        [Property] public virtual bool SecurityFrozen { get; set; }

        [Property] public virtual bool SecurityFrozenRemoved { get; set; }

        [Property] public virtual long SectorsOverwritten { get; set; }
        [Property] public virtual long SectorsNotOverwritten { get; set; }

        [Property] public virtual short SSDPercentageOfLifeUsed { get; set; }

        [Property] public virtual string Options { get; set; } = "";
        [Property] public virtual byte PatternIndex { get; set; }
        [Property] public virtual string PatternShortName { get; set; } = "";
        [Property] public virtual string LifeRemainingEstimation { get; set; } = "";
        [Property] public virtual string LifeRemainingEstimationExplanation { get; set; } = "";

        /// <summary>
        /// Matches VeriDriveOperationLog.UUID against this log's UUID. VeriDriveJob below instead
        /// compares this log's JobUUID with VeriDriveJobInfo.UUID.
        /// </summary>
        public virtual VeriDriveOperationLog VeriDriveOperation
        {
            get
            {
                DetachedCriteria criteria = DetachedCriteria.For<VeriDriveOperationLog>();
                criteria.SetCacheable(true);
                criteria.Add(Restrictions.Eq("UUID", UUID));
                return ActiveRecordMediator<VeriDriveOperationLog>.FindFirst(criteria);
            }
        }

        public virtual VeriDriveJobInfo VeriDriveJob
        {
            get
            {
                DetachedCriteria criteria = DetachedCriteria.For<VeriDriveJobInfo>();
                criteria.SetCacheable(true);
                criteria.Add(Restrictions.Eq("UUID", JobUUID));
                return ActiveRecordMediator<VeriDriveJobInfo>.FindFirst(criteria);
            }
        }
    }
}
