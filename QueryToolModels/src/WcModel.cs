/*
 * Generic ActiveRecord base typed by its own subclass. Models get an Id, equality by Id, and
 * helpers that reattach an instance to the thread's open session scope or report whether a session
 * holds it.
 */
using Castle.ActiveRecord;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Criterion;
using System;
using Newtonsoft.Json.Linq;


namespace QueryToolModels
{
    public class WcModel<T> : ActiveRecordBase<T>, IEquatable<T>
        where T : WcModel<T>
    {
        public virtual int Id { get; protected set; }

        // Don't override Equals or GetHashCode here.
        public virtual bool Equals(T other)
        {
            if (other == null) return false;
            return Id == other.Id;
        }
        public virtual void Reattach()
        {
            try
            {
                if(!ActiveRecordBase.holder.ThreadScopeInfo.HasInitializedScope)
                {
                    throw new Exception("Cannot reattach if you are not within a SessionScope.");
                }
                // LockMode.None reassociates the instance without a database lock. If the session
                // already holds another instance with this Id, the exception is swallowed and
                // nothing changes.
                ActiveRecordBase.holder.CreateSession(typeof(T)).Lock(this, LockMode.None);
            }
            catch (NHibernate.NonUniqueObjectException) { }

        }
        public virtual bool ConnectedToSession()
        {
            var proxy = this as NHibernate.Proxy.INHibernateProxy;
            if (proxy != null)
            {
                var s = proxy.HibernateLazyInitializer.Session;
                // A proxy counts as connected only if its own session is open and still tracks it.
                return (s != null && s.IsOpen && s.PersistenceContext.ContainsProxy(proxy));
            }
            else
            {
                // A non-proxy object is connected when the open scope's session holds it.
                return ActiveRecordBase.holder.ThreadScopeInfo.HasInitializedScope && ActiveRecordBase.holder.CreateSession(typeof(T)).Contains(this);
            }
        }
    }
}
