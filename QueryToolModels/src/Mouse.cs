/*
 * Maps the Mouse table: one mouse product name per row, tied to a computer that is loaded at once,
 * with the name defaulting to empty text.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{

    [ActiveRecord("Mouse", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class Mouse : WcModel<Mouse>
    {

        [PrimaryKey]
        public override int Id { get; protected set; }

        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual string Product { get; set; } = "";
    }
}
