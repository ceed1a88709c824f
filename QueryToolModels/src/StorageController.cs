/*
 * Maps one storage controller, with description, product, vendor and PciId, to its Computer
 * through the ComputerId column, loading the Computer immediately.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("StorageController", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class StorageController : WcModel<StorageController>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual string Description { get; set; }

        [Property]
        public virtual string Product { get; set; }

        [Property]
        public virtual string Vendor { get; set; }

        [Property]
        public virtual string PciId { get; set; }
    }
}
