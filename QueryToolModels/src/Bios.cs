/*
 * Maps the Bios table: one row of firmware details per computer, each kept as text.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{

    [ActiveRecord("Bios", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class Bios : WcModel<Bios>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// The owning Computer is loaded at once with the BIOS row.
        /// </summary>
        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        /// <summary>
        /// Each text property starts as an empty string, so a newly created Bios saved with fields
        /// unset writes empty strings, not nulls.
        /// </summary>
        [Property]
        public virtual string Manufacturer { get; set; } = "";

        [Property]
        public virtual string Version { get; set; } = "";

        [Property]
        public virtual string Date { get; set; } = "";

        [Property]
        public virtual string RomSize { get; set; } = "";

        [Property]
        public virtual string Revision { get; set; } = "";

        [Property]
        public virtual string FirmwareRevision { get; set; } = "";

        [Property]
        public virtual string Characteristics { get; set; } = "";
    }
}
