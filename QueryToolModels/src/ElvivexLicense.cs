/*
 * Maps ps_license rows, which describe a licensed product and customer. ElvivexOperation points at
 * these rows with a SaveUpdate cascade, so saving an operation also inserts or updates its
 * licence.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_license", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexLicense : WcModel<ElvivexLicense>
    {
        /// <summary>
        /// The key is a string with a public setter, so the caller must assign license_id before
        /// the first save.
        /// </summary>
        [PrimaryKey("license_id")]
        public virtual string LicenseId { get; set; }

        [Property("product_id")]
        public virtual string ProductId { get; set; }

        [Property("product_name")]
        public virtual string ProductName { get; set; }

        [Property("customer_id")]
        public virtual string CustomerId { get; set; }

        [Property("customer_name")]
        public virtual string CustomerName { get; set; }

        [Property("license_type")]
        public virtual string LicenseType { get; set; }
    }
}
