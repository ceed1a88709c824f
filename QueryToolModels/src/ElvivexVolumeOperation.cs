/*
 * Maps the ps_volume_operation table, one row per volume operation. Scalar columns hold the uid,
 * time, offset, duration in seconds, status, error code, operator and configuration text. License,
 * user and device are shared records, while the verify, diagnostics and erasure operations are
 * linked through their Uid and owned by this row. Timespan is worked out from Duration when read,
 * and CustomFields runs a query keyed on Uid each time it is read, so neither is a mapped column.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using NHibernate.Criterion;

namespace QueryToolModels
{
    /// <summary>
    /// Timestamp uses the read-only date type, so saving this entity throws. Linked license, user
    /// and device are joined in one query; saves reach them, deletes do not, as other operations
    /// share them.
    /// </summary>
    [ActiveRecord("ps_volume_operation", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexVolumeOperation : WcModel<ElvivexVolumeOperation>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        /// <summary>
        /// Uid is the value that custom fields are looked up by, so changing it cuts this operation
        /// off from its custom fields.
        /// </summary>
        [Property("uid")]
        public virtual string Uid { get; set; }

        [BelongsTo("license_id", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join, Cascade = CascadeEnum.SaveUpdate)]
        public virtual ElvivexLicense License { get; set; }

        [BelongsTo("user_id", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join, Cascade = CascadeEnum.SaveUpdate)]
        public virtual ElvivexUser User { get; set; }

        [BelongsTo("device_id", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join, Cascade = CascadeEnum.SaveUpdate)]
        public virtual ElvivexDevice Device { get; set; }

        [Property("timestamp", ColumnType = "QueryToolModels.ElvivexDateTimeOffset, QueryToolModels")]
        public virtual DateTime Timestamp { get; set; }

        /// <summary>
        /// The offset is a separate column because the date type drops the offset from Timestamp,
        /// leaving only the clock time.
        /// </summary>
        [Property("utc_offset")]
        public virtual int UtcOffset { get; set; }

        /// <summary>
        /// Duration is whole seconds; Timespan turns it into a TimeSpan, so 90 gives 00:01:30.
        /// </summary>
        [Property("duration")]
        public virtual int Duration { get; set; }

        public virtual TimeSpan Timespan
        {
            get
            {
                return TimeSpan.FromSeconds(Duration);
            }
        }

        [Property("status")]
        public virtual ElvivexOperationStatus Status { get; set; }

        [Property("error_code")]
        public virtual ElvivexErrorCode ErrorCode { get; set; }

        [Property("operator_name")]
        public virtual string OperatorName { get; set; }

        [Property("operation_conf")]
        public virtual string OperationConfiguration { get; set; }

        /// <summary>
        /// Cascade All sends both saves and deletes on to the verify operation, unlike license,
        /// user and device. It is matched on Uid and read with a join when first used.
        /// </summary>
        [BelongsTo("verify_operation_uid", PropertyRef = "Uid", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join, Cascade = CascadeEnum.All)]
        public virtual ElvivexOperation VerifyOperation { get; set; }

        /// <summary>
        /// Same cascade as the verify operation, so deleting this row also deletes its diagnostics
        /// operation.
        /// </summary>
        [BelongsTo("diagnostics_operation_uid", PropertyRef = "Uid", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join, Cascade = CascadeEnum.All)]
        public virtual ElvivexOperation DiagnosticsOperation { get; set; }

        [BelongsTo("erasure_operation_uid", PropertyRef = "Uid", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join, Cascade = CascadeEnum.All)]
        public virtual ElvivexOperation ErasureOperation { get; set; }

        /// <summary>
        /// Each read runs a cacheable query and returns a new list; the list is not mapped, so
        /// adding or removing items in it is never saved.
        /// </summary>
        public virtual IList<ElvivexCustomField> CustomFields
        {
            get
            {
                var criteria = DetachedCriteria.For<ElvivexCustomField>().SetCacheable(true);
                // Matches custom fields whose OperationUid equals this operation's Uid.
                criteria.Add(Restrictions.Eq("OperationUid", Uid));
                return ActiveRecordMediator<ElvivexCustomField>.FindAll(criteria);
            }
        }
    }
}
