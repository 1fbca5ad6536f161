/*
 * Cartesian reference position: x, y and z, each with its unit.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ReferencePosition
{
    public interface ICartesianReferencePositionDto
    {
        IValueObject<double> XCoordinate { get; }

        IValueObject<double> YCoordinate { get; }

        IValueObject<double> ZCoordinate { get; }
    }
}
