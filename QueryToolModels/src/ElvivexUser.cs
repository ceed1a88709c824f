/*
 * Maps the ps_user table: one row per user, with name, address, region, group, and the application
 * and operating system they ran.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("ps_user", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class ElvivexUser : WcModel<ElvivexUser>
    {
        /// <summary>
        /// Unlike the other models, the key is the text column user_id and Id is not overridden, so
        /// loading by key takes the user's id string.
        /// </summary>
        [PrimaryKey("user_id")]
        public virtual string UserId { get; set; }

        [Property("user_name")]
        public virtual string UserName { get; set; }

        [Property("user_address")]
        public virtual string UserAddress { get; set; }

        [Property("user_region")]
        public virtual string UserRegion { get; set; }

        [Property("user_group")]
        public virtual string UserGroup { get; set; }

        /// <summary>
        /// Application and OS details are stored on the user row itself, so they are the values of
        /// that one row, not a history.
        /// </summary>
        [Property("application_name")]
        public virtual string ApplicationName { get; set; }

        [Property("application_version")]
        public virtual string ApplicationVersion { get; set; }

        [Property("os")]
        public virtual string OS { get; set; }

        [Property("os_version")]
        public virtual string OSVersion { get; set; }
    }
}
