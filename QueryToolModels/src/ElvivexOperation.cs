/*
 * Maps ps_operation rows and exposes three derived, unmapped values. The licence, user and device
 * are loaded only on first access. VerifyChecks and TestCases cascade fully with the operation.
 * CustomFields runs a query by Uid on each read. ErasureMethod pulls one field out of the
 * OperationDetails JSON text, and Timespan turns the Duration seconds into a TimeSpan.
 */
using Castle.ActiveRecord;
using NHibernate.Criterion;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace QueryToolModels
{
    /// <summary>
    /// Maps one imported phone-erasure operation. Saving an operation reaches its licence, user
    /// and device; deleting it does not, as other operations share those rows.
    /// </summary>
    [ActiveRecord("ps_operation", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexOperation : WcModel<ElvivexOperation>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        [Property("uid")]
        public virtual string Uid { get; set; }

        [Property("type")]
        public virtual ElvivexOperationType Type { get; set; }

        /// <summary>
        /// FetchWhen.OnInvoke loads the licence only when the property is first read, so that read
        /// needs the session to still be open.
        /// </summary>
        [BelongsTo("license_id", Lazy = FetchWhen.OnInvoke, Cascade = CascadeEnum.SaveUpdate)]
        public virtual ElvivexLicense License { get; set; }

        [BelongsTo("user_id", Lazy = FetchWhen.OnInvoke, Cascade = CascadeEnum.SaveUpdate)]
        public virtual ElvivexUser User { get; set; }

        [BelongsTo("device_id", Lazy = FetchWhen.OnInvoke, Cascade = CascadeEnum.SaveUpdate)]
        public virtual ElvivexDevice Device { get; set; }

        /// <summary>
        /// ColumnType names a custom NHibernate user type by its assembly-qualified string. That
        /// string must match the type's full name and assembly, or the mapping fails to build.
        /// </summary>
        [Property("timestamp", ColumnType = "QueryToolModels.ElvivexDateTimeOffset, QueryToolModels")]
        public virtual DateTime Timestamp { get; set; }

        [Property("utc_offset")]
        public virtual int UtcOffset { get; set; }

        [Property("duration")]
        public virtual int Duration { get; set; }

        [Property("status")]
        public virtual ElvivexOperationStatus Status { get; set; }

        [Property("error_code")]
        public virtual ElvivexErrorCode ErrorCode { get; set; }

        [Property("failure_rate")]
        public virtual int FailureRate { get; set; }

        [Property("operation_details")]
        public virtual string OperationDetails { get; set; }

        /// <summary>
        /// These child lists cascade All, including deletes, unlike the three shared references
        /// above.
        /// </summary>
        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize = 100, Cascade = ManyRelationCascadeEnum.All)]
        public virtual IList<ElvivexVerifyCheck> VerifyChecks { get; set; } = new List<ElvivexVerifyCheck>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize = 100, Cascade = ManyRelationCascadeEnum.All)]
        public virtual IList<ElvivexTestCase> TestCases { get; set; } = new List<ElvivexTestCase>();

        /// <summary>
        /// No result is stored on the entity, so each read runs a fresh criteria query.
        /// SetCacheable lets NHibernate's query cache answer repeated reads for the same Uid.
        /// </summary>
        public virtual IList<ElvivexCustomField> CustomFields { 
            get
            {
                var q = DetachedCriteria.For<ElvivexCustomField>();

                q.SetCacheable(true);
                // Criteria restrictions use the mapped property name, OperationUid, not the
                // operation_uid column name.
                q.Add(Restrictions.Eq("OperationUid", Uid));

                return ActiveRecordMediator<ElvivexCustomField>.FindAll(q);
            } 
        }

        public virtual string ErasureMethod
        {
            get
            {
                // If OperationDetails is {"erasure_method":"Secure"}, this returns "Secure". Null
                // or malformed JSON, or a missing key (the null indexer result makes ToString
                // throw), all land in the catch.
                try
                {
                    return JObject.Parse(OperationDetails)["erasure_method"].ToString();
                }
                catch
                {
                    return "Unknown";
                }
            }
        }

        public virtual TimeSpan Timespan
        {
            get
            {
                // A Duration of 90 gives a TimeSpan of 00:01:30.
                return TimeSpan.FromSeconds(Duration);
            }
        }
    }
}
