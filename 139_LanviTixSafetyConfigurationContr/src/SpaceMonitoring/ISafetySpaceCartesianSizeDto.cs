/*
 * Extents of one Cartesian space as a minimum and maximum value object per axis; SetSize on the
 * block feature takes this type.
 */
namespace LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring
{
  public interface ISafetySpaceCartesianSizeDto
  {
    uint SpaceNumber { get; }

    IValueObject<double> XMax { get; }

    IValueObject<double> XMin { get; }

    IValueObject<double> YMax { get; }

    IValueObject<double> YMin { get; }

    IValueObject<double> ZMax { get; }

    IValueObject<double> ZMin { get; }
  }
}
