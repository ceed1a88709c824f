/*
 * Maps one PreTestLog row, a pre-test on a disk operation with its duration, sectors read and
 * result status.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("PreTestLog", Lazy=true, Cache=CacheEnum.NonStrictReadWrite, Mutable=true)]
    public class PreTestLog : WcModel<PreTestLog>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual int DurationSeconds { get; set; }

        [Property]
        public virtual long SectorsRead { get; set; }

        /// <summary>
        /// The owning DiskOperationLog, found through DiskOperationId, loads only when first
        /// accessed.
        /// </summary>
        [BelongsTo("DiskOperationId", Lazy=FetchWhen.OnInvoke)]
        public virtual DiskOperationLog DiskOperationLog { get; set; }

        /// <summary>
        /// The Result column holds an OperationStatus id, loaded at once by a separate SELECT.
        /// Cascade None never writes to that read-only lookup.
        /// </summary>
        [BelongsTo("Result", Lazy=FetchWhen.Immediate, Cascade=CascadeEnum.None, Fetch=FetchEnum.Select)]
        public virtual OperationStatus OperationStatus { get; set; }
    }
}
