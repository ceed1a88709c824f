/*
 * Maps ps_disk_info rows, one per erased disk. A row is linked to its operation only through the
 * OperationId string column, so no association or join is mapped.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_disk_info", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexDiskInfo : WcModel<ElvivexDiskInfo>
    {
        [PrimaryKey("id")]
        public override int Id { get; protected set; }

        [Property("operation_id")]
        public virtual string OperationId { get; set; }

        /// <summary>
        /// A raw integer code; no enum mapping is applied, unlike the enum-typed columns on
        /// ElvivexOperation.
        /// </summary>
        [Property("erasure_type")]
        public virtual int ErasureType { get; set; }

        [Property("disk_name")]
        public virtual string DiskName { get; set; }

        /// <summary>
        /// An int column, so any size above 2,147,483,647 in the stored unit cannot be represented.
        /// </summary>
        [Property("disk_size")]
        public virtual int DiskSize { get; set; }

        [Property("disk_type")]
        public virtual string DiskType { get; set; }
    }
}
