/*
 * Contract for a chain of transforms: register them into a set, process an input through them, or
 * clear them all.
 */
namespace BelneVel.FieldbusMerge.Model.Common.Pipelines
{
    using System.Collections.Generic;

    public interface IPipeline<T>
    {
        ISet<ITransform<T>> Filters { get; }

        void DeregisterAll();

        T Process(T input);

        bool Register(ITransform<T> transform);
    }
}
