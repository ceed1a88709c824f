/*
 * Maps one named sub-test result row belonging to a HardwareTest through the HardwareTestId
 * column.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("HardwareSubTest", Lazy=true, Cache=CacheEnum.NonStrictReadWrite, Mutable=true)]
    public class HardwareSubTest : WcModel<HardwareSubTest>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string Type { get; set; }

        [Property]
        public virtual string Name { get; set; }

        [Property]
        public virtual string Notes { get; set; }

        [Property]
        public virtual string Result { get; set; }

        /// <summary>
        /// The parent loads only on first access. With no cascade given, saving a sub-test does not
        /// save its HardwareTest.
        /// </summary>
        [BelongsTo("HardwareTestId", Lazy=FetchWhen.OnInvoke)]
        public virtual HardwareTest HardwareTest { get; set; }
    }
}
