/*
 * Maps the ps_verify_check table: one verification check per row, with its check type, status and
 * error code, tied to an operation.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_verify_check", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexVerifyCheck : WcModel<ElvivexVerifyCheck>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        /// <summary>
        /// Joined on the operation's Uid rather than its row id, and loaded at once with the check.
        /// </summary>
        [BelongsTo("operation_id", PropertyRef = "Uid", Lazy = FetchWhen.Immediate)]
        public virtual ElvivexOperation Operation { get; set; }

        [Property("check_id")]
        public virtual ElvivexVerifyCheckType Type { get; set; }

        [Property("status")]
        public virtual ElvivexVerifyStatus Status { get; set; }

        [Property("error_code")]
        public virtual ElvivexErrorCode ErrorCode { get; set; }
    }
}
