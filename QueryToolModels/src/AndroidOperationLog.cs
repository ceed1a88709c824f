/*
 * Maps one row of the AndroidOperationLog table to an entity through Castle ActiveRecord. It holds
 * start and end times, wipe settings and results kept as strings, and a link to an AndroidDevice
 * row.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    /// <summary>
    /// Lazy = true makes NHibernate hand out proxies, so every mapped member must stay virtual. The
    /// NonStrictReadWrite cache takes no locks, so a reader may briefly see an older cached copy
    /// after an update.
    /// </summary>
    [ActiveRecord("AndroidOperationLog", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class AndroidOperationLog : WcModel<AndroidOperationLog>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property] public virtual DateTime StartTime { get; set; }

        [Property] public virtual DateTime EndTime { get; set; }

        [Property] public virtual string WipePasses { get; set; }

        [Property] public virtual string WipeType { get; set; }

        [Property] public virtual string InternalMemoryWiped { get; set; }

        [Property] public virtual string ExternalMemoryWiped { get; set; }

        [Property] public virtual string DeviceInfoVersion { get; set; }

        [Property] public virtual string DeviceWipeVersion { get; set; }

        [Property] public virtual string DataWipeVersion { get; set; }

        [Property] public virtual string Username { get; set; }

        /// <summary>
        /// The device is found through the AndroidDeviceId foreign key column. Join fetch lets
        /// NHibernate load it in the same query with an outer join.
        /// </summary>
        [BelongsTo("AndroidDeviceId", Lazy = FetchWhen.OnInvoke, Fetch = FetchEnum.Join)]
        public virtual AndroidDevice AndroidDevice { get; set; }

        [Property]
        public virtual string WipeID { get; set; }

        [Property]
        public virtual string LicenseId { get; set; }

        [Property]
        public virtual string LicenseName { get; set; }

        [Property]
        public virtual string Result { get; set; }


    }
}
