/*
 * Maps JobUserFields rows: numbered name/value pairs tied to a job by its JobUUID string, ordered
 * by FieldIndex, with no mapped association to a job entity.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("JobUserFields", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class JobUserFields : WcModel<JobUserFields>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string JobUUID { get; set; }

        [Property]
        public virtual int FieldIndex { get; set; }

        [Property]
        public virtual string FieldName { get; set; }

        [Property]
        public virtual string FieldValue { get; set; }

    }
}
