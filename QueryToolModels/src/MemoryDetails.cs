/*
 * Maps a MemoryDetails row describing one memory configuration of a Computer, reached from
 * Computer.MemoryDetailsList.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("MemoryDetails", Lazy=true, Cache=CacheEnum.NonStrictReadWrite, Mutable=true)]
    public class MemoryDetails : WcModel<MemoryDetails>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// The owning Computer, found through ComputerId, loads only when first accessed.
        /// </summary>
        [BelongsTo("ComputerId", Lazy=FetchWhen.OnInvoke)]
        public virtual Computer Computer { get; set; }

        /// <summary>
        /// Capacity is kept as text, not as a number.
        /// </summary>
        [Property]
        public virtual string Capacity { get; set; }

        [Property]
        public virtual int MemoryBanks { get; set; }

        [Property]
        public virtual string Description { get; set; }
    }
}
