/*
 * Maps one member disk of a RAID set to its parent HardDisk through the ParentId column. It stores
 * size as a float number of gigabytes.
 */
using System;
using Castle.ActiveRecord;
using NHibernate.Criterion;

namespace QueryToolModels
{
    [ActiveRecord("RaidDisk", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class RaidDisk : WcModel<RaidDisk>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string Vendor { get; set; }

        [Property]
        public virtual string Product { get; set; }

        [Property]
        public virtual string Serial { get; set; }

        [Property]
        public virtual float Gigabytes { get; set; }

        [Property]
        public virtual string Location { get; set; }

        [BelongsTo("ParentId", Lazy = FetchWhen.Immediate)]
        public virtual HardDisk HardDisk { get; set; }

        /// <summary>
        /// Formats as serial and size. For example, Serial "ABC" with Gigabytes 931.5 gives "ABC
        /// (931.5 GB)", though the decimal separator follows the current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ({1} GB)", Serial, Gigabytes);
        }
    }
}
