/*
 * Lower and upper bound value objects for the axis identified by AxisId.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  public interface IAxisRangeDto
  {
    uint AxisId { get; }

    IValueObject<double> LowerBound { get; }

    IValueObject<double> UpperBound { get; }
  }
}
