/*
 * Maps the ps_property table, where each row is one named value attached to an operation, with
 * column names given explicitly.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_property", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexProperty : WcModel<ElvivexProperty>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        /// <summary>
        /// The operation is held as a raw row id, not a relation, so reading a property never loads
        /// the operation.
        /// </summary>
        [Property("operation_rowid")]
        public virtual int OperationId { get; set; }

        [Property("prop_id")]
        public virtual string PropertyId { get; set; }

        [Property("name")]
        public virtual string Name { get; set; }

        [Property("value")]
        public virtual string Value { get; set; }
    }
}
