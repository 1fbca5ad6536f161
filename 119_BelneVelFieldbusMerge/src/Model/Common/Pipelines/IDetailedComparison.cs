/*
 * A transform step that also reports a description and the detailed differences it found.
 */
namespace BelneVel.FieldbusMerge.Model.Common.Pipelines
{
    using System.Collections.Generic;

    using Dtms.Common.Helpers;

    public interface IDetailedComparison<T> : ITransform<T>
    {
        string Description { get; }

        IEnumerable<IDifferenceInformation> GetDetailChanges();
    }
}
