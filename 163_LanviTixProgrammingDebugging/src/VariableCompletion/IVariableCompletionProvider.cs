using System.Collections.Generic;

namespace LanviTix.Programming.Debugging.VariableCompletion
{
    /// <summary>
    /// Supplies suggestions that narrow as the watch expression query changes.
    /// </summary>
    public interface IVariableCompletionProvider
    {     
        /// <summary>
        /// Gets the current list of <see cref="IVariableCompletionItem"/>s.
        /// </summary>
        IReadOnlyList<IVariableCompletionItem> CompletionVariables { get; }

        /// <summary>
        /// Notify the current state of the query of a completion procedure in order to narrow the possible variables. 
        /// </summary>
        void NotifiyQueryChanges(string query);

        /// <summary>
        /// Repeats the last operation that was called.
        /// </summary>
        void Update();
    }
}
