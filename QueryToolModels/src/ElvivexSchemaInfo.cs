/*
 * Maps the ps_schema_info table, holding a schema version number, an info text and creation and
 * update times.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_schema_info", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexSchemaInfo : WcModel<ElvivexSchemaInfo>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        [Property("version")]
        public virtual int Version { get; set; }

        [Property("info")]
        public virtual string Info { get; set; }

        /// <summary>
        /// The custom date type reads the column as a DateTimeOffset and keeps only its clock time
        /// without the offset, falling back to reading a plain DateTime if that fails.
        /// </summary>
        [Property("createdAt", ColumnType = "QueryToolModels.ElvivexDateTimeOffset, QueryToolModels")]
        public virtual DateTime CreatedAt { get; set; }

        [Property("updatedAt", ColumnType = "QueryToolModels.ElvivexDateTimeOffset, QueryToolModels")]
        public virtual DateTime UpdatedAt { get; set; }
    }
}
