/*
 * Mutable box holding one IStatementHolder reference that can be set and read later.
 */
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class StatementHolderHolder
    {
        public IStatementHolder StatementHolder { get; set; }
    }
}
