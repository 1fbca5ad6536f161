/*
 * A named point whose X, Y and Z are editable double values.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetySpacePoint
    {
        string Name { get; }
        IDoubleValueData X { get; }
        IDoubleValueData Y { get; }
        IDoubleValueData Z { get; }
    }
}
