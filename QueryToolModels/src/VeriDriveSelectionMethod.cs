/*
 * Maps the VeriDriveSelectionMethod lookup table as immutable rows held in the Longterm ReadOnly
 * cache region, with ToString giving the Name.
 */
using System;
using Castle.ActiveRecord;

namespace QueryToolModels
{
    [ActiveRecord("VeriDriveSelectionMethod", Lazy=true, Cache=CacheEnum.ReadOnly, CacheRegion="Longterm", Mutable=false)]
    public class VeriDriveSelectionMethod : WcModel<VeriDriveSelectionMethod>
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
