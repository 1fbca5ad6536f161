/*
 * Uses the raw query as the entry name, with no module, the generic variable icon and priority 0.
 */
using BelneVel.Krl2.Contracts;

namespace LanviTix.Programming.Debugging.VariableCompletion.Items
{
    internal class FallbackCompletionItem : CompletionItemBase
    {
        public FallbackCompletionItem(string query)
            : base(null, false, DebuggingIconNames.ProgramVariableIcon, 0)
        {
            Name = query;
        }
    }
}
