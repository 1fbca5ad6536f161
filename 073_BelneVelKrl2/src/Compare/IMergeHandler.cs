namespace BelneVel.Krl2.Compare
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides methods to merge a list of compare differences into one file.
    /// </summary>
    public interface IMergeHandler
    {
        /// <summary>
        /// Merges the specified list of <see cref="IMergeElementDescription"/>s between source and destination.
        /// </summary>
        /// <param name="elementsToMerge">
        /// The elements to merge.
        /// </param>
        /// <returns>
        /// Returns a string containing the merged data file.
        /// </returns>
        string Merge(IEnumerable<IMergeElementDescription> elementsToMerge);

        /// <summary>
        /// Merges the specified list of <see cref="IMergeElementDescription"/>s between source and destination.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the item.
        /// </typeparam>
        /// <param name="elementsToMerge">
        /// The elements to merge.
        /// </param>
        /// <returns>
        /// Returns the type of the merged data file.
        /// </returns>
        T Merge<T>(IEnumerable<IMergeElementDescription> elementsToMerge) where T : class;
    }
}
