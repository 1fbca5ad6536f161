namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.WorkOnline.Contracts;

    /// <summary>
    /// Provides extension methods for the view models.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Gets all modification that impact the <see cref="NodeViewModel"/>s specified.
        /// </summary>
        /// <param name="nodeViewModels">View models for which to get the modifications.</param>
        /// <param name="filter">Optional filter to apply on the modifications.</param>
        /// <returns>A collection of all modification that impact the specified <see cref="NodeViewModel"/>s.</returns>
        public static ICollection<Modification> ToModifications(
            this IEnumerable<NodeViewModel> nodeViewModels,
            Predicate<Modification> filter = null)
        {
            // Nodes that hold no modifications are skipped.
            return ToModifications(nodeViewModels.OfType<IModificationHolder>(), filter);
        }

        /// <summary>
        /// Gets all modification that impact the <see cref="IModificationHolder"/>s specified.
        /// </summary>
        /// <param name="modificationHolders">Model holders for which to get the modifications.</param>
        /// <param name="filter">Optional filter to apply on the modifications.</param>
        /// <returns>A collection of all modification that impact the specified <see cref="IModificationHolder"/>s.</returns>
        public static ICollection<Modification> ToModifications(
            this IEnumerable<IModificationHolder> modificationHolders,
            Predicate<Modification> filter = null)
        {
            // A set removes duplicates when a deleted directory and its own child nodes both
            // report the same modification.
            var modifications = new HashSet<Modification>();
            foreach (var holder in modificationHolders)
            {
                foreach (var modification in holder.GetModifications())
                {
                    // A null filter accepts every modification.
                    if (filter == null || filter(modification))
                    {
                        if (!modifications.Contains(modification))
                        {
                            modifications.Add(modification);
                        }
                    }
                }
            }

            // The order follows the set and is not guaranteed to match the order of the holders.
            return modifications;
        }
    }
}
