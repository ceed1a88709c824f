using System;
using System.Data;
using System.Data.Common;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace QueryToolModels
{
    /// <summary>
    /// Read-only mapping that reads a column holding either DateTimeOffset or DateTime into a plain
    /// DateTime.
    /// </summary>
    public class ElvivexDateTimeOffset : IUserType
    {
        public SqlType[] SqlTypes { get { return new SqlType[]{ new SqlType(DbType.DateTimeOffset) }; } }
        public Type ReturnedType { get { return typeof(DateTime); } }
        public bool IsMutable { get { return false; } }

        /// <summary>
        /// A null column is held as the default DateTime by the property, so null equals null and
        /// that default, and a record with a null date is not taken as changed.
        /// </summary>
        public new bool Equals(object x, object y)
        {
            return (x ?? default(DateTime)).Equals(y ?? default(DateTime));
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        /// <summary>
        /// Tries DateTimeOffset first and keeps only its local clock time, dropping the offset;
        /// e.g. 10:00 +02:00 becomes 10:00. If that cast fails, reads as DateTime, and if that
        /// fails too returns null.
        /// </summary>
        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            try
            {
                var value = (DateTimeOffset) NHibernateUtil.DateTimeOffset.NullSafeGet(rs, names[0], session);
                return value.DateTime;
            }
            catch
            {
                // Just continue and try DateTime instead
            }

            try
            {
                return (DateTime) NHibernateUtil.DateTime.NullSafeGet(rs, names[0], session);
            }
            catch
            {
                // Catch it and return null below
            }

            return null;
        }

        /// <summary>
        /// Writing is unsupported, so saving an entity that uses this type throws.
        /// </summary>
        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Values are immutable, so copies and cache entries are the value itself.
        /// </summary>
        public object DeepCopy(object value)
        {
            return value;
        }

        public object Replace(object original, object target, object owner)
        {
            return original;
        }

        public object Assemble(object cached, object owner)
        {
            return cached;
        }

        public object Disassemble(object value)
        {
            return value;
        }
    }
}
