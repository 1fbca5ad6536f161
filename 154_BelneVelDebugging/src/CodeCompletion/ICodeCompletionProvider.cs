using System.Collections.ObjectModel;
using BelneVel.Controls.CodeCompletion;

namespace BelneVel.Debugging.CodeCompletion
{
    /// <summary>
    /// Defines a code completion provider wich can refreshed dynamically.
    /// </summary>
    public interface ICodeCompletionProvider : IDynamicItemHandler
    {
        /// <summary>
        /// Gets the <see cref="ICompletionItem" /> collection of suggested completion items.
        /// </summary>
        ObservableCollection<ICompletionItem> CompletionSource { get; }

        /// <summary>
        /// Refreshes the <see cref="CompletionSource" />.
        /// </summary>
        void RefreshSource();
    }
}
