/*
 * Supplies completion entries for the snippets registered for the edited file's extension.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.AvalonEdit.CodeCompletion;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common.Snippets
{
    /// <summary>
    /// Offers the code snippets of the edited file's type in the completion list.
    /// </summary>
    public class SnippetCompletionDataProvider : ICompletionDataProvider
    {
        private readonly ISnippetManager snippetManager;

        public SnippetCompletionDataProvider(ISnippetManager snippetManager)
        {
            this.snippetManager = snippetManager;
        }

        public IEnumerable<ICompletionData> ProvideData(CompletionScope scope, CompletionContext context)
        {
            // The extension includes the leading dot; a missing context or path gives null.
            string extension = string.IsNullOrEmpty(context?.Path) ? null : Path.GetExtension(context.Path);
            // No manager, no extension or no snippets for it all yield an empty sequence instead
            // of null.
            if (this.snippetManager == null || string.IsNullOrEmpty(extension) || !this.snippetManager.HasSnippetsForExtension(extension))
            {
                return Enumerable.Empty<ICompletionData>();
            }

            // Materialised into a list, so the manager is queried once per call.
            return this.snippetManager.GetCompletionDataForExtension(extension).Cast<ICompletionData>().ToList();
        }

        /// <summary>
        /// Holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
