namespace BelneVel.FieldbusMerge.Interfaces
{
    using System.Collections.Generic;

    using Dtms.Common.Helpers;

    /// <summary>
    ///     A merge service for configuration.
    /// </summary>
    public interface IConfigMergeService : IMergeService
    {
        /// <summary>
        ///     Gets detailed differences information between source and target
        /// </summary>
        /// <param name="filter">types of information</param>
        /// <param name="source">the source</param>
        /// <param name="target">the target</param>
        /// <returns>collection of detailed differences information</returns>
        IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(
            System.Predicate<DifferenceInformationType> filter,
            IActiveDtmTreeNode source,
            IActiveDtmTreeNode target);
    }
}
