/*
 * Maps one CPU description from the Cpu table, tied to its Computer through the ComputerId column.
 * Most values, such as speed and cache sizes, are stored as text; only the core and thread counts
 * are numeric.
 */
using System;
using Castle.ActiveRecord;
using NHibernate.Criterion;

namespace QueryToolModels
{
    [ActiveRecord("Cpu", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class Cpu : WcModel<Cpu>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// FetchWhen.Immediate loads the owning Computer as soon as the Cpu is loaded, instead of
        /// through a lazy proxy.
        /// </summary>
        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual string Name { get; set; }

        [Property]
        public virtual string Speed { get; set; }

        /// <summary>
        /// short maps to a 16-bit column, so counts above 32767 cannot be stored here or in
        /// NumThreads.
        /// </summary>
        [Property]
        public virtual short NumCores { get; set; }

        [Property]
        public virtual short NumThreads { get; set; }

        [Property]
        public virtual string L1Cache { get; set; }

        [Property]
        public virtual string L2Cache { get; set; }

        [Property]
        public virtual string L3Cache { get; set; }

        [Property]
        public virtual string CPUIdent { get; set; }

        [Property]
        public virtual string Vendor { get; set; }

        /// <summary>
        /// Family and every string property after it start as "", so a new Cpu saved without them
        /// writes empty strings. The strings above start as null.
        /// </summary>
        [Property]
        public virtual string Family { get; set; } = "";

        [Property]
        public virtual string Serial { get; set; } = "";

        [Property]
        public virtual string AssetTag { get; set; } = "";

        [Property]
        public virtual string MaxSpeed { get; set; } = "";

        [Property]
        public virtual string Voltage { get; set; } = "";

        [Property]
        public virtual string Signature { get; set; } = "";

        [Property]
        public virtual string Characteristics { get; set; } = "";

        [Property]
        public virtual string Flags { get; set; } = "";
    }
}
