/*
 * Maps one memory module from the MemorySticks table to its Computer through ComputerId. Every
 * descriptive value, capacity and speed included, is stored as a string.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("MemorySticks", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class MemorySticks : WcModel<MemorySticks>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// Immediate fetch loads the owning Computer together with the module instead of through a
        /// lazy proxy.
        /// </summary>
        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property] public virtual string Vendor { get; set; }

        [Property] public virtual string Capacity { get; set; }

        [Property] public virtual string Speed { get; set; }

        [Property] public virtual string FormFactor { get; set; }

        [Property] public virtual string Type { get; set; }

        [Property] public virtual string TypeDetail { get; set; }

        [Property] public virtual string SerialNumber { get; set; }

        [Property] public virtual string AssetTag { get; set; }

        [Property] public virtual string PartNumber { get; set; }
    }
}
