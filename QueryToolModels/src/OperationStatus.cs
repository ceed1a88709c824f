/*
 * Maps the OperationStatus lookup table. Mutable=false stops NHibernate from writing updates, and
 * the ReadOnly cache keeps rows in the Longterm region.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("OperationStatus", Lazy=true, Cache=CacheEnum.ReadOnly, CacheRegion="Longterm", Mutable=false)]
    public class OperationStatus : WcModel<OperationStatus>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [Property]
        public virtual string Name { get; set; }

        public override string ToString()
        {
            // Returns null when Name is unset.
            return Name;
        }
    }
}
