/*
 * Contract that holds a collection of merge action tasks of type T and runs the merge for one
 * container pair.
 */
namespace BelneVel.FieldbusMerge.Interfaces
{
    using System.Collections.Generic;

    internal interface IDtmMergeActionController<T> where T : IDtmMergeActionTask
    {
        IEnumerable<T> DtmMergeActionTaskCollection { get; }
        void DoMerge(IMergeContainerPair containerPair);
    }
}
