/*
 * Maps the Battery table: each row is one battery of a computer, with its slot, capacities,
 * identity strings, cycle count, manufacture date and voltages.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{

    [ActiveRecord("Battery", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class Battery : WcModel<Battery>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// The owning Computer is loaded together with the battery instead of through a lazy proxy.
        /// </summary>
        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual int Slot { get; set; }

        /// <summary>
        /// Current, design and full capacity are kept as separate integers, so any wear ratio must
        /// be worked out by the caller.
        /// </summary>
        [Property]
        public virtual int CurrentCapacity { get; set; }

        [Property]
        public virtual int DesignCapacity { get; set; }

        [Property]
        public virtual int FullCapacity { get; set; }

        [Property]
        public virtual string Vendor { get; set; }

        [Property]
        public virtual string Product { get; set; }

        [Property]
        public virtual string SerialNumber { get; set; }

        [Property]
        public virtual string Type { get; set; }

        [Property]
        public virtual long Capacity { get; set; }

        [Property]
        public virtual int CycleCount { get; set; }

        /// <summary>
        /// Defaults to an empty string, so a new battery saved without a date stores empty text
        /// rather than null.
        /// </summary>
        [Property]
        public virtual string ManufactureDate { get; set; } = "";

        [Property]
        public virtual long VoltageNow { get; set; }

        [Property]
        public virtual long VoltageMaxDesign { get; set; }

        [Property]
        public virtual long VoltageMinDesign { get; set; }
    }
}
