/*
 * Read-only struct describing one numbered corner of the cell space by its X and Y coordinates as
 * double value objects. No Z coordinate is held here; the corner is a point in the XY plane only.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct CellSpaceCornerDto : ICellSpaceCornerDto
    {
        public CellSpaceCornerDto(uint cornerId, IValueObject<double> xCoordinate, IValueObject<double> yCoordinate)
        {
            this.CornerId = cornerId;
            this.XCoordinate = xCoordinate;
            this.YCoordinate = yCoordinate;
        }

        public uint CornerId { get; }
        public IValueObject<double> XCoordinate { get; }
        public IValueObject<double> YCoordinate { get; }
    }
}
