/*
 * One slot in a stop group, linking an axis number to its axis.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyStopAxis
    {
        ISafetyStopAxisGroup Group { get; }
        IUIntValueData AxisNumber { get; }
        ISafetyAxis AxisRef { get; }
    }
}
