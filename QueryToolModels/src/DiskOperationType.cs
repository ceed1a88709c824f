/*
 * Maps a read-only lookup table of disk operation names through ActiveRecord, cached in the
 * Longterm region and never updated, with a lazily loaded list of related DiskOperationLog rows
 * fetched for up to ten owners at a time.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using NHibernate.Criterion;


namespace QueryToolModels
{
    [ActiveRecord("DiskOperationType", Lazy = true,   Cache = CacheEnum.ReadOnly, CacheRegion = "Longterm", Mutable = false)]
    public class DiskOperationType : WcModel<DiskOperationType>
    {
        [PrimaryKey()]
        public override int Id { get; protected set; }

        [Property()]
        public virtual string Name { get; set; }

        public override string  ToString()
        {
            return Name;
        }

        [HasMany(BatchSize=10, Lazy = true , Cache = CacheEnum.ReadOnly)]
        public virtual IList<DiskOperationLog> DiskOperationLogs { get; set; } = new List<DiskOperationLog>();
    }
}
