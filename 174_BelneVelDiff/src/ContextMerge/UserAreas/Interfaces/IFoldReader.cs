using BelneVel.Diff.ContextMerge.UserAreas.Implementation;

namespace BelneVel.Diff.ContextMerge.UserAreas.Interfaces
{
    /// <summary>
    /// The interface for a fold reader.
    /// </summary>
    public interface IFoldReader
    {
        /// <summary>
        /// Gets the fold scope.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="fold">The fold.</param>
        /// <returns>The fold scope.</returns>
        FoldScope GetFoldScope(string text, string fold);
    }
}
