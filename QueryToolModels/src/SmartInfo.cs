/*
 * Maps one SMART attribute reading to its DiskOperationLog through the DiskOpId column. A PreWipe
 * flag is stored with each row, and the attribute values, thresholds and raw values are kept as
 * strings.
 */
using System;
using Castle.ActiveRecord;
using NHibernate.Criterion;

namespace QueryToolModels
{
    [ActiveRecord("SmartInfo", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class SmartInfo : WcModel<SmartInfo>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// Immediate fetch loads the owning log with each reading.
        /// </summary>
        [BelongsTo("DiskOpId", Lazy = FetchWhen.Immediate)]
        public virtual DiskOperationLog DiskOperationLog { get; set; }

        [Property]
        public virtual bool PreWipe { get; set; }

        /// <summary>
        /// SmartId is an ordinary column, distinct from the primary key Id, so several rows may
        /// share it.
        /// </summary>
        [Property]
        public virtual int SmartId { get; set; }

        [Property]
        public virtual string Name { get; set; }

        [Property]
        public virtual string Flags { get; set; }

        [Property]
        public virtual string Value { get; set; }

        [Property]
        public virtual string Worst { get; set; }

        [Property]
        public virtual string Threshold { get; set; }

        [Property]
        public virtual string Type { get; set; }

        [Property]
        public virtual string Updated { get; set; }

        [Property]
        public virtual string WhenFailed { get; set; }

        [Property]
        public virtual string RawValue { get; set; }
    }
}
