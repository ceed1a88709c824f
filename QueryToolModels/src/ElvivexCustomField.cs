/*
 * Maps ps_custom_field key/value rows; a row is tied to an operation only by the OperationUid
 * string, which ElvivexOperation.CustomFields queries.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_custom_field", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexCustomField : WcModel<ElvivexCustomField>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        /// <summary>
        /// The backticks make NHibernate quote the column name in the SQL dialect in use, since key
        /// is a reserved word in some databases.
        /// </summary>
        [Property("`key`")]
        public virtual string Key { get; set; }

        [Property("value")]
        public virtual string Value { get; set; }

        [Property("operation_uid")]
        public virtual string OperationUid { get; set; }
    }
}
