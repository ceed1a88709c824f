/*
 * Maps the ps_test_case table: one test result per row with its type, status, error code, message
 * and data, tied to an operation.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_test_case", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexTestCase : WcModel<ElvivexTestCase>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        /// <summary>
        /// The join uses the operation's Uid, not its primary key, and the operation is loaded at
        /// once with the test case.
        /// </summary>
        [BelongsTo("operation_id", PropertyRef = "Uid", Lazy = FetchWhen.Immediate)]
        public virtual ElvivexOperation Operation { get; set; }

        /// <summary>
        /// Enum properties map to their underlying numbers, so renumbering an enum member changes
        /// how stored rows are read.
        /// </summary>
        [Property("test_case_id")]
        public virtual ElvivexTestCaseType TestCase { get; set; }

        [Property("status")]
        public virtual ElvivexTestCaseStatus Status { get; set; }

        [Property("error_code")]
        public virtual ElvivexErrorCode ErrorCode { get; set; }

        [Property("result_msg")]
        public virtual string ResultMessage { get; set; }

        [Property("data")]
        public virtual string Data { get; set; }
    }
}
