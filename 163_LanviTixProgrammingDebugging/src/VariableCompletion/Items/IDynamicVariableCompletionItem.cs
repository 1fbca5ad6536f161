/*
 * Completion items whose name is recomputed for each query, sharing one cache dictionary per
 * query.
 */
using System.Collections.Generic;

namespace LanviTix.Programming.Debugging.VariableCompletion.Items
{
    internal interface IDynamicVariableCompletionItem : IVariableCompletionItem
    {
        void NotifiyQueryChanges(string query, Dictionary<string, object> queryCache);
    }
}
