/*
 * Maps one multimedia card row to its Computer through ComputerId. It holds vendor, product and a
 * PciId that defaults to "" rather than null.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("MultimediaCard", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class MultimediaCard : WcModel<MultimediaCard>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual string Vendor { get; set; }

        [Property]
        public virtual string Product { get; set; }

        [Property]
        public virtual string PciId { get; set; } = "";
    }
}
