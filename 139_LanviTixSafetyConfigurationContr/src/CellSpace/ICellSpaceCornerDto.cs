/*
 * One cell space corner: a uint id, and x and y with units.
 */
namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public interface ICellSpaceCornerDto
    {
        uint CornerId { get; }

        IValueObject<double> XCoordinate  { get; }

        IValueObject<double> YCoordinate { get; }
    }
}
