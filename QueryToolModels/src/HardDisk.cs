/*
 * Maps one physical drive of a Computer, with its identity strings and its capacity and sector
 * data, and owns its RaidDisk rows. String fields start as empty strings rather than null, so new
 * instances compare and format without null checks. Equality compares the drive's descriptive
 * fields instead of the inherited Id.
 */
using Castle.ActiveRecord;
using System.Collections.Generic;



namespace QueryToolModels
{
    [ActiveRecord("HardDisk", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class HardDisk : WcModel<HardDisk>
    {
        [PrimaryKey()]
        public override int Id { get; protected set; }

        [Property()]
        public virtual float Gigabytes { get; set; }

        [Property()]
        public virtual string Vendor { get; set; } = "";

        [Property()]
        public virtual string Product { get; set; } = "";

        [Property()]
        public virtual string Serial { get; set; } = "";

        [Property()]
        public virtual string Interface { get; set; } = "";

        [Property()]
        public virtual string Firmware { get; set; } = "";

        [Property()]
        public virtual short SystemIndex { get; set; }

        /// <summary>
        /// Cascade All makes saving or deleting a drive also save or delete its RaidDisk rows.
        /// </summary>
        [HasMany(Lazy = true, BatchSize = 100, Cache = CacheEnum.NonStrictReadWrite, Cascade = ManyRelationCascadeEnum.All)]
        public virtual IList<RaidDisk> RaidDisks { get; set; } = new List<RaidDisk>();

        [Property()]
        public virtual string DriveMediaType { get; set; } = "";

        [Property()]
        public virtual bool IsSSD { get; set; }

        /// <summary>
        /// Immediate fetch loads the owning Computer together with the drive instead of through a
        /// lazy proxy.
        /// </summary>
        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property()]
        public virtual string TrimType { get; set; } = "";

        [Property()]
        public virtual int SectorSize { get; set; }

        [Property()]
        public virtual int LogicalSectorSize { get; set; }

        [Property()]
        public virtual long Bytes { get; set; }

        [Property()]
        public virtual string PSID { get; set; } = "";

        [Property()]
        public virtual string EUI64 { get; set; } = "";

        [Property()]
        public virtual string WWID { get; set; } = "";

        public override string  ToString()
        {
            return $"{Serial} ({Gigabytes} GB)";
        }
        /// <summary>
        /// Two rows with different Ids but the same vendor, product, serial, interface, firmware,
        /// capacity, SSD flag and media type count as equal. Bytes, sector sizes, SystemIndex,
        /// TrimType, PSID, EUI64, WWID and Computer are ignored. String checks are by value, so
        /// null and empty differ.
        /// </summary>
        public override bool Equals(HardDisk other)
        {
            if (other == null) return false;
            if (Vendor != other.Vendor) return false;
            if (Product != other.Product) return false;
            if (Serial != other.Serial) return false;
            if (Interface != other.Interface) return false;
            if (Firmware != other.Firmware) return false;
            if (Gigabytes != other.Gigabytes) return false;
            if (IsSSD != other.IsSSD) return false;
            if (DriveMediaType != other.DriveMediaType) return false;
            return true;
        }
    }
}
