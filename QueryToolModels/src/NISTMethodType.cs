/*
 * Read-only lookup of method names that is never updated through NHibernate and is kept in the
 * long-term cache.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("NISTMethodType", Lazy = true, Cache = CacheEnum.ReadOnly, CacheRegion = "Longterm", Mutable = false)]
    public class NISTMethodType : WcModel<NISTMethodType>
    {

        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string Method { get; set; }

        /// <summary>
        /// Shows the entity as its Method text.
        /// </summary>
        public override string ToString()
        {
            return Method;
        }
    }
}
