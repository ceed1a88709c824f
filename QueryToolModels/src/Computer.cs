/*
 * Maps one machine's hardware inventory row in the Computer table through Castle ActiveRecord. The
 * row holds identity strings, port and slot counts and a TPM lookup, and the component and test
 * rows hang off it as child lists. Each member is virtual, which NHibernate needs to build the
 * lazy proxies that Lazy=true asks for. Every child list cascades All, so saving or deleting a
 * Computer carries the same action to the rows in its lists. The string defaults only shape a
 * freshly constructed object; a loaded row overwrites them with the stored column values.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    /// <summary>
    /// NonStrictReadWrite second-level caching takes no locks on update, so another session can
    /// briefly read a cached copy that is older than the database row.
    /// </summary>
    [ActiveRecord("Computer", Lazy=true, Cache=CacheEnum.NonStrictReadWrite, Mutable=true)]
    public class Computer : WcModel<Computer>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// "Unavailable" is only the value of a new, unsaved instance; saving without setting it
        /// writes that literal text to the column.
        /// </summary>
        [Property]
        public virtual string MotherboardVendor { get; set; } = "Unavailable";

        [Property]
        public virtual string MotherboardModel { get; set; } = "Unavailable";

        [Property]
        public virtual string MacAddress { get; set; } = "Unavailable";

        [Property]
        public virtual string ComputerSerial { get; set; } = "Unavailable";

        /// <summary>
        /// Unlike the vendor and model fields, this one starts as an empty string rather than
        /// "Unavailable".
        /// </summary>
        [Property]
        public virtual string Memory { get; set; } = "";

        [Property]
        public virtual string Vendor { get; set; } = "Unavailable";

        [Property]
        public virtual string Model { get; set; } = "Unavailable";

        /// <summary>
        /// Port and slot counts start at 0 on a new instance, so a stored 0 can mean either none
        /// found or never set.
        /// </summary>
        [Property]
        public virtual int UsbPorts { get; set; }

        [Property]
        public virtual int Usb2Ports { get; set; }

        [Property]
        public virtual int Usb3Ports { get; set; }

        [Property]
        public virtual int FirewirePorts { get; set; }

        [Property]
        public virtual int ThunderboltPorts { get; set; }

        [Property]
        public virtual int Thunderbolt2Ports { get; set; }

        [Property]
        public virtual int Thunderbolt3Ports { get; set; }

        [Property]
        public virtual int MotherboardTotalRamSlots { get; set; }

        /// <summary>
        /// The Tpm column's row is loaded straight away by a second SELECT. Cascade None means
        /// saving a Computer never inserts or updates the TpmType, so the referenced row must
        /// already exist.
        /// </summary>
        [BelongsTo("Tpm", Lazy=FetchWhen.Immediate, Cascade=CascadeEnum.None, Fetch=FetchEnum.Select)]
        public virtual TpmType TpmType { get; set; }

        [Property]
        public virtual string AssetTag { get; set; } = "";

        [Property]
        public virtual string Chassis { get; set; } = "";

        [Property]
        public virtual string MotherboardAssetTag { get; set; } = "";

        [Property]
        public virtual string MotherboardSerial { get; set; } = "";

        [Property]
        public virtual string MotherboardVersion { get; set; } = "";

        [Property]
        public virtual int PCIExpressSlots { get; set; }

        /// <summary>
        /// BatchSize 1000 lets NHibernate fill the disk lists of up to 1000 loaded computers in one
        /// query instead of one query per computer.
        /// </summary>
        [HasMany(Lazy = true, Cache = CacheEnum.NonStrictReadWrite, BatchSize=1000, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<HardDisk> HardDisks { get; set; } = new List<HardDisk>();

        /// <summary>
        /// The remaining child lists use a smaller batch of 100 computers per collection query.
        /// </summary>
        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<Cpu> Cpus { get; set; } = new List<Cpu>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<Nic> Nics { get; set; } = new List<Nic>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<Battery> Batteries { get; set; } = new List<Battery>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<OpticalDrive> OpticalDrives { get; set; } = new List<OpticalDrive>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<VideoCard> VideoCards { get; set; } = new List<VideoCard>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<MultimediaCard> MultimediaCards { get; set; } = new List<MultimediaCard>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<StorageController> StorageControllers { get; set; } = new List<StorageController>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<MemoryDetails> MemoryDetailsList { get; set; } = new List<MemoryDetails>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<MemorySticks> MemorySticksList { get; set; } = new List<MemorySticks>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<HardwareTest> HardwareTests { get; set; } = new List<HardwareTest>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<Mouse> Mice { get; set; } = new List<Mouse>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<Keyboard> Keyboards { get; set; } = new List<Keyboard>();

        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize=100, Cascade=ManyRelationCascadeEnum.All)]
        public virtual IList<Bios> BIOS { get; set; } = new List<Bios>();

        public override string ToString()
        {
            // A new instance with nothing set prints "Unavailable (Unavailable)".
            return string.Format("{0} ({1})", this.MotherboardModel, this.MacAddress);
        }
    }
}
