/*
 * Maps MobileIOSOperationLog rows, one wipe of an iOS device, with its times, pass and fail
 * counters and outcome. The device row is fetched together with the log in a single joined query.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("MobileIOSOperationLog", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class IOSOperationLog : WcModel<IOSOperationLog>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual DateTime StartTime { get; set; }

        [Property]
        public virtual DateTime EndTime { get; set; }

        [Property]
        public virtual string PatternName { get; set; }

        [Property]
        public virtual string WipeResult { get; set; }

        /// <summary>
        /// Success is stored separately from the WipeResult text, so the two are kept consistent
        /// only by whatever writes them.
        /// </summary>
        [Property]
        public virtual bool Success { get; set; }

        /// <summary>
        /// The overwrite and verify columns hold counts of failed and passed passes for the wipe.
        /// </summary>
        [Property]
        public virtual int OverWriteFails { get; set; }

        [Property]
        public virtual int VerifyFails { get; set; }

        [Property]
        public virtual int OverwritePasses { get; set; }

        [Property]
        public virtual int VerifyPasses { get; set; }

        [Property]
        public virtual string UUID { get; set; }

        /// <summary>
        /// Immediate loading with Fetch Join pulls the device in the same SQL statement through an
        /// outer join, rather than through a later SELECT.
        /// </summary>
        [BelongsTo("MobileIOSDeviceId", Lazy=FetchWhen.Immediate, Fetch=FetchEnum.Join)]
        public virtual IOSDevice IOSDevice { get; set; }
    }
}
