/*
 * Maps the ps_test_case_issue table: each row is one issue found in a test case, with its id,
 * severity, description and data.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_test_case_issue", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexTestCaseIssue : WcModel<ElvivexTestCaseIssue>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        /// <summary>
        /// The test case is a raw row id, not a relation, so loading an issue never loads its test
        /// case.
        /// </summary>
        [Property("test_case_rowid")]
        public virtual int TestCaseId { get; set; }

        [Property("issue_id")]
        public virtual int IssueId { get; set; }

        [Property("severity")]
        public virtual ElvivexIssueSeverity Severity { get; set; }

        [Property("description")]
        public virtual string Description { get; set; }

        [Property("data")]
        public virtual string Data { get; set; }
    }
}
