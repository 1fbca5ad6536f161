/*
 * Lower and upper bound for one referenced axis, with a setting that enables its monitoring.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetySingleAxisRange
    {
        ISafetyAxis AxisRef { get; }
        IDoubleValueData LowerBound { get; }
        IEnumValueData MonitoringEnabled { get; }
        IDoubleValueData UpperBound { get; }
    }
}
