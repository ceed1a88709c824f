/*
 * Holds up to ten name/value pairs for one DiskOperationLog in fixed columns. UserName1 to
 * UserName10 hold the labels and User1 to User10 hold the matching values. GetCustomFields reads
 * the pairs back by reflection, and Initialize blanks every slot.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using NHibernate.Criterion;
using System.Reflection;

namespace QueryToolModels
{
    [ActiveRecord("CustomFields", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class CustomFields : WcModel<CustomFields>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [BelongsTo("DiskOperationLogId", Lazy = FetchWhen.Immediate)]
        public virtual DiskOperationLog DiskOperationLog { get; set; }

        [Property] public virtual string User1 { get; set; }

        [Property] public virtual string UserName1 { get; set; }

        [Property] public virtual string User2 { get; set; }

        [Property] public virtual string UserName2 { get; set; }

        [Property] public virtual string User3 { get; set; }

        [Property] public virtual string UserName3 { get; set; }

        [Property] public virtual string User4 { get; set; }

        [Property] public virtual string UserName4 { get; set; }

        [Property] public virtual string User5 { get; set; }

        [Property] public virtual string UserName5 { get; set; }

        [Property] public virtual string User6 { get; set; }

        [Property] public virtual string UserName6 { get; set; }

        [Property] public virtual string User7 { get; set; }

        [Property] public virtual string UserName7 { get; set; }

        [Property] public virtual string User8 { get; set; }

        [Property] public virtual string UserName8 { get; set; }

        [Property] public virtual string User9 { get; set; }

        [Property] public virtual string UserName9 { get; set; }

        [Property] public virtual string User10 { get; set; }

        [Property] public virtual string UserName10 { get; set; }

        /// <summary>
        /// Walks slots 1 to 10 in order and keeps a slot only when its name is non-empty; the value
        /// may still be null or empty. Example: UserName2 = "Asset", User2 = "A17" and all other
        /// names empty gives one pair, (Asset, A17). Duplicate names are all kept.
        /// </summary>
        public virtual List<KeyValuePair<string, string>> GetCustomFields()
        {
            var customFields = new List<KeyValuePair<string, string>>();

            for (int i = 1; i <= 10; i++)
            {
                // The lookup builds property names from the User{i}/UserName{i} pattern. Renaming
                // any of these properties makes GetProperty return null, and this line then
                // throws.
                string fieldValue = GetType().GetProperty($"User{i}").GetValue(this, null) as string;
                string fieldName = GetType().GetProperty($"UserName{i}").GetValue(this, null) as string;

                if (!string.IsNullOrEmpty(fieldName))
                {
                    customFields.Add(new KeyValuePair<string, string>(fieldName, fieldValue));
                }
            }

            return customFields;
        }

        /// <summary>
        /// Sets all twenty columns to "" so that a new record is saved with empty strings rather
        /// than nulls.
        /// </summary>
        public virtual void Initialize()
        {
            for (int i = 1; i <= 10; i++)
            {
                var prop = this.GetType().GetProperty($"UserName{i}", BindingFlags.Instance | BindingFlags.Public);
                // The null and CanWrite checks skip a missing or read-only slot quietly instead of
                // throwing, unlike the reads in GetCustomFields.
                if (default(PropertyInfo) != prop && prop.CanWrite)
                {
                    prop.SetValue(this, "", null);
                }

                prop = this.GetType().GetProperty($"User{i}", BindingFlags.Instance | BindingFlags.Public);
                if (default(PropertyInfo) != prop && prop.CanWrite)
                {
                    prop.SetValue(this, "", null);
                }
            }

        }
    }
}
