namespace BelneVel.FieldbusMerge.Interfaces
{
    using System.Collections.Generic;

    using Dtms.Common.Helpers;

    /// <summary>
    /// Implemented by merge nodes that can list their own differences; the filter decides which
    /// difference types are returned, so a filter that always returns false yields nothing.
    /// </summary>
    internal interface IDifferenceDetailsProvider
    {
        /// <summary>
        ///     Gets difference information filtered by differenceInformationType, where the predicated return true
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>collection of difference information</returns>
        IEnumerable<IDifferenceInformation> GetDifferenceInformation(
            System.Predicate<DifferenceInformationType> filter);
    }
}
