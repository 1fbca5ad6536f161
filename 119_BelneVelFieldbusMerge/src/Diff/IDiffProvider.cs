/*
 * Contract that folds a sequence of difference records into a single result of type T.
 */
namespace BelneVel.FieldbusMerge.Diff
{
    using System.Collections.Generic;

    using Dtms.Common.Helpers;

    public interface IDiffProvider<T>
    {
        T GetDiff(IEnumerable<IDifferenceInformation> diff);
    }
}
