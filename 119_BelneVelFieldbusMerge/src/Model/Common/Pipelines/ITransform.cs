/*
 * A single step that maps an input of type T to an output of the same type.
 */
namespace BelneVel.FieldbusMerge.Model.Common.Pipelines
{
    public interface ITransform<T>
    {
        T Execute(T input);
    }
}
