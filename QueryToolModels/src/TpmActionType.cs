/*
 * Read-only lookup of TPM action names, cached long-term, that shows as its Name and lists the
 * disk operation logs that refer to it.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("TpmActionType", Lazy = true, Cache = CacheEnum.ReadOnly, CacheRegion = "Longterm", Mutable = false)]
    public class TpmActionType : WcModel<TpmActionType>
    {

        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual String Name { get; set; }

        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// The logs are loaded only when first used, in batches of 10 collections, and are cached
        /// read-only like the owning type.
        /// </summary>
        [HasMany(Lazy = true, BatchSize=10, Cache = CacheEnum.ReadOnly)]
        public virtual IList<DiskOperationLog> DiskOperationLogs { get; set; } = new List<DiskOperationLog>();
    }
}
