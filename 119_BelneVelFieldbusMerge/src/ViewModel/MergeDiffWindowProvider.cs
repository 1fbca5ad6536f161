using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.FieldbusMerge.ViewModel
{
    /// <summary>
    /// Builds the rows of the difference window of a merge node: one row per difference found, with its
    /// sub-differences below it.
    /// </summary>
    public class MergeDiffWindowProvider
    {
        /// <summary>
        /// The rows for the differences; none for no differences.
        /// </summary>
        public IEnumerable<MergeDiffInfoViewModel> GetDiff(IEnumerable<IDifferenceInformation> differences)
        {
            return (differences ?? Enumerable.Empty<IDifferenceInformation>()).Select(diff => new MergeDiffInfoViewModel(diff)).ToList();
        }
    }
}
