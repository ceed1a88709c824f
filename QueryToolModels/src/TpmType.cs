/*
 * Read-only lookup of TPM type names, cached long-term, that shows as its Name and lists the
 * computers of that type.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("TpmType", Lazy = true, Cache = CacheEnum.ReadOnly, CacheRegion = "Longterm", Mutable = false)]
    public class TpmType : WcModel<TpmType>
    {

        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual String Name { get; set; }

        public override String ToString()
        {
            return Name;
        }

        /// <summary>
        /// The computers load only when the list is first used, with up to 10 such lists fetched
        /// per query.
        /// </summary>
        [HasMany(Lazy = true, BatchSize=10, Cache = CacheEnum.ReadOnly)]
        public virtual IList<Computer> Computers { get; set; } = new List<Computer>();
    }
}
