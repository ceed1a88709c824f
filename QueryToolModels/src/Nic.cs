/*
 * Maps one network interface from the Nic table to its Computer through ComputerId. Interface,
 * Capabilities and Configuration start as ""; the other strings start as null.
 */
using System;
using Castle.ActiveRecord;
using NHibernate.Criterion;

namespace QueryToolModels
{
    [ActiveRecord("Nic", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class Nic : WcModel<Nic>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        /// <summary>
        /// Immediate fetch loads the Computer along with each Nic.
        /// </summary>
        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual string Vendor { get; set; }

        [Property]
        public virtual string Product { get; set; }

        [Property]
        public virtual string Serial { get; set; }

        [Property]
        public virtual string Speed { get; set; }

        [Property]
        public virtual string PciId { get; set; }

        [Property]
        public virtual string Interface { get; set; } = "";

        [Property]
        public virtual string Capabilities { get; set; } = "";

        [Property]
        public virtual string Configuration { get; set; } = "";
    }
}
