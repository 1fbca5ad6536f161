using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Merge
{
    /// <summary>
    /// Defines a service which manages the process of merging two
    /// pieces of text.
    /// </summary>
    public interface IMergeManager
    {
        /// <summary>
        /// Computes the different elements between two texts 
        /// </summary>
        /// <param name="destinationContent">The destination text content.</param>
        /// <param name="sourceContent">The source text content.</param>
        IList<IMergeElement> ComputeElements(string destinationContent, string sourceContent);

        /// <summary>
        /// Merges the specified element in the first with the elements in the second text document.
        /// </summary>
        /// <param name="mergeElement">The merge element.</param>
        /// <param name="source">The source text document.</param>
        /// <param name="destination">The destination text document.</param>
        void Merge(IMergeElement mergeElement, TextDocument source, TextDocument destination);
    }
}
