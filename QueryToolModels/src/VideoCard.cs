/*
 * Maps one video card, with vendor, product and PciId, to its Computer through the ComputerId
 * column, loading the Computer immediately.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("VideoCard", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class VideoCard : WcModel<VideoCard>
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
        public virtual string PciId { get; set; }
    }
}
