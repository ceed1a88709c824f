/*
 * Read-only lookup of result texts that audit logs point to; its rows are never updated through
 * NHibernate and stay in a long-term cache region.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{

    [ActiveRecord("AuditLogResults", Lazy = true, Cache = CacheEnum.ReadOnly, CacheRegion = "Longterm", Mutable = false)]
    public class AuditLogResults : WcModel<AuditLogResults>
    {

        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string Result { get; set; }

        /// <summary>
        /// The entity displays as its Result text, for example in bound lists.
        /// </summary>
        public override string ToString()
        {
            return Result;
        }
    }
}
