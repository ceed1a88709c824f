/*
 * Maps the AuditLog table: each row records one audited step with its identifiers, disk serial,
 * success flag, time, user name and a link to a shared result text row.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{

    [ActiveRecord("AuditLog", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class AuditLog : WcModel<AuditLog>
    {

        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string UUID { get; set; }

        [Property]
        public virtual string OperationUUID { get; set; }

        [Property]
        public virtual string HardDiskSerial { get; set; }

        [Property]
        public virtual bool Success { get; set; }

        /// <summary>
        /// The result row is read by a separate select only when this property is first used, and
        /// with no cascade, saving a log never saves its result, so that row must already exist.
        /// </summary>
        [BelongsTo("AuditLogResultsId", Lazy = FetchWhen.OnInvoke, Fetch=FetchEnum.Select, Cascade = CascadeEnum.None)]
        public virtual AuditLogResults AuditLogResults { get; set; }

        [Property]
        public virtual DateTime AuditDateTime { get; set; }

        [Property]
        public virtual string Username { get; set; }
    }
}
