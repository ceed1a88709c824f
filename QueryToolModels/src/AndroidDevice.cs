/*
 * Maps each row of the AndroidDevice table to one entity holding identifying and hardware details
 * of an Android device, all kept as strings. The entity is loaded lazily through proxies and kept
 * in a non-strict read-write second-level cache, so saving a change through a session updates the
 * cache without locking it.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("AndroidDevice", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class AndroidDevice : WcModel<AndroidDevice>
    {
        /// <summary>
        /// The protected setter lets NHibernate fill the key on load and save while callers can
        /// only read it.
        /// </summary>
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string SerialNumber { get; set; }

        [Property]
        public virtual string Model { get; set; }

        [Property]
        public virtual string OperatingSystem { get; set; }

        [Property]
        public virtual string BuildVersion { get; set; }

        [Property]
        public virtual string DeviceID { get; set; }

        [Property]
        public virtual string ProductType { get; set; }

        [Property]
        public virtual string ProductVersion { get; set; }

        /// <summary>
        /// IMEI, IMSI and ECID are plain text columns, so no format or length is enforced by this
        /// mapping.
        /// </summary>
        [Property]
        public virtual string IMEI { get; set; }

        [Property]
        public virtual string IMSI { get; set; }

        [Property]
        public virtual string ECID { get; set; }

        /// <summary>
        /// Memory sizes are text, so sorting or comparing them in a query is textual, not numeric.
        /// </summary>
        [Property]
        public virtual string HandsetMemorySize { get; set; }

        [Property]
        public virtual string MemoryCardSize { get; set; }

        [Property]
        public virtual string MemoryCardSerial { get; set; }

        [Property]
        public virtual string Manufacturer { get; set; }

        [Property]
        public virtual string WifiAddress { get; set; }
    }
}
