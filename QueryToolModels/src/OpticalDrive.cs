/*
 * Maps one optical drive row, with description, product, vendor and capabilities as strings, to
 * its Computer through ComputerId.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("OpticalDrive", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class OpticalDrive : WcModel<OpticalDrive>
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
        public virtual string Capabilities { get; set; }
    }
}
