/*
 * Read-only mapping of the SchemaInfo table keyed by its Version column, cached as immutable.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("SchemaInfo", Lazy = true, Cache = CacheEnum.ReadOnly, Mutable = false)]
    public class SchemaInfo : WcModel<SchemaInfo>
    {
        [PrimaryKey]
        public virtual int Version { get; private set; }
    }
}
