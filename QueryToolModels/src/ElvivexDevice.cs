/*
 * Maps ps_device rows, the device details of an imported phone operation, held as strings apart
 * from MemorySize. ElvivexOperation.Device references this row through its device_id column, and
 * saving an operation also saves or updates the device.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_device", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexDevice : WcModel<ElvivexDevice>
    {
        /// <summary>
        /// The key is the string device_id, not the inherited integer Id. Its setter is protected,
        /// so outside code cannot assign it directly.
        /// </summary>
        [PrimaryKey("device_id")]
        public virtual string DeviceId { get; protected set; }

        [Property("format_id")]
        public virtual string FormatId { get; set; }

        [Property("manufacturer")]
        public virtual string Manufacturer { get; set; }

        [Property("model")]
        public virtual string Model { get; set; }

        [Property("model_code")]
        public virtual string ModelCode { get; set; }

        [Property("version")]
        public virtual string Version { get; set; }

        [Property("serial_number")]
        public virtual string SerialNumber { get; set; }

        [Property("usb_serial")]
        public virtual string UsbSerial { get; set; }

        /// <summary>
        /// A second IMEI column is kept so that a device reporting two IMEIs can store both.
        /// </summary>
        [Property("imei")]
        public virtual string IMEI { get; set; }

        [Property("imei2")]
        public virtual string IMEI2 { get; set; }

        [Property("meid")]
        public virtual string MEID { get; set; }

        [Property("unique_id")]
        public virtual string UniqueId { get; set; }

        /// <summary>
        /// Stored as an int, so the value cannot exceed 2,147,483,647 in whatever unit the source
        /// uses.
        /// </summary>
        [Property("memory_size")]
        public virtual int MemorySize { get; set; }

        [Property("color")]
        public virtual string Color { get; set; }

        [Property("product_code")]
        public virtual string ProductCode { get; set; }

        [Property("region_code")]
        public virtual string RegionCode { get; set; }
    }
}
