/*
 * Maps the HardwareTest table: one test run of a computer with its start and completion times and
 * a collection of sub tests. The typed result properties do not touch the database themselves;
 * each filters the loaded SubTests by their Type text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;

namespace QueryToolModels
{

    [ActiveRecord("HardwareTest", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class HardwareTest : WcModel<HardwareTest>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual DateTime TestTime { get; set; }

        [Property]
        public virtual DateTime TestCompleteTime { get; set; }

        /// <summary>
        /// Cascade All means saving or deleting a test does the same to its sub tests. Batch size
        /// 100 lets sub test lists for up to 100 tests load in one query.
        /// </summary>
        [HasMany(Cache = CacheEnum.NonStrictReadWrite, BatchSize = 100, Cascade = ManyRelationCascadeEnum.All)]
        public virtual IList<HardwareSubTest> SubTests { get; set; } = new List<HardwareSubTest>();

        /// <summary>
        /// Each of these properties makes a new list on each call, and matching on Type is exact
        /// and case-sensitive, so a sub test typed "processor" lands in none of them. Changes made
        /// to the returned list do not reach SubTests.
        /// </summary>
        public virtual IList<HardwareSubTest> ProcessorTestResults => SubTests.Where(s => s.Type == "Processor").ToList();
        public virtual IList<HardwareSubTest> DisplayTestResults => SubTests.Where(s => s.Type == "Display").ToList();
        public virtual IList<HardwareSubTest> MouseTestResults => SubTests.Where(s => s.Type == "Mouse").ToList();
        public virtual IList<HardwareSubTest> KeyboardTestResults => SubTests.Where(s => s.Type == "Keyboard").ToList();
        public virtual IList<HardwareSubTest> NetworkTestResults => SubTests.Where(s => s.Type == "Network").ToList();
        public virtual IList<HardwareSubTest> StorageTestResults => SubTests.Where(s => s.Type == "Storage").ToList();
        /// <summary>
        /// RAM results are the sub tests whose Type is "Memory".
        /// </summary>
        public virtual IList<HardwareSubTest> RamTestResults => SubTests.Where(s => s.Type == "Memory").ToList();
    }
}
