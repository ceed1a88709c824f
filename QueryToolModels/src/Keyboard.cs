/*
 * Maps the Keyboard table: one keyboard product name per row, tied to a computer that is loaded at
 * once, with the name defaulting to empty text.
 */
using Castle.ActiveRecord;

namespace QueryToolModels
{

    [ActiveRecord("Keyboard", Lazy = true, Cache = CacheEnum.NonStrictReadWrite, Mutable = true)]
    public class Keyboard : WcModel<Keyboard>
    {
        [PrimaryKey]
        public override int Id { get; protected set; }

        [BelongsTo("ComputerId", Lazy = FetchWhen.Immediate)]
        public virtual Computer Computer { get; set; }

        [Property]
        public virtual string Product { get; set; } = "";
    }
}
