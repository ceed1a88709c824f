/*
 * Maps MobileIOSDevice rows holding an iOS device's descriptive fields, all as strings.
 * IOSOperationLog refers to these rows through its MobileIOSDeviceId column and loads them
 * eagerly.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("MobileIOSDevice", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class IOSDevice : WcModel<IOSDevice>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string Serial { get; set; }

        [Property]
        public virtual string Model { get; set; }

        [Property]
        public virtual string Product { get; set; }

        [Property]
        public virtual string Vendor { get; set; }

        [Property]
        public virtual string Generation { get; set; }

        [Property]
        public virtual string Color { get; set; }

        /// <summary>
        /// Memory is kept as text, not a number, so comparing or sorting it numerically needs
        /// parsing first.
        /// </summary>
        [Property]
        public virtual string Memory { get; set; }

        [Property]
        public virtual string Radio { get; set; }

        [Property]
        public virtual string ConsumerModel { get; set; }

        [Property]
        public virtual string OSVersion { get; set; }

        /// <summary>
        /// The Wi-Fi and Bluetooth MAC addresses are kept in separate columns.
        /// </summary>
        [Property]
        public virtual string WifiMAC { get; set; }

        [Property]
        public virtual string BluetoothMAC { get; set; }

        [Property]
        public virtual string IMEI { get; set; }
    }
}
