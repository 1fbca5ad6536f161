/*
 * Read-only struct holding the cell space's upper and lower Z limits as double value objects. The
 * constructor takes the maximum first, then the minimum.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.CellSpace;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct CellSpaceDto : ICellSpaceDto
    {
        public CellSpaceDto(IValueObject<double> zMax, IValueObject<double> zMin)
        {
            this.ZMax = zMax;
            this.ZMin = zMin;
        }

        public IValueObject<double> ZMax { get; }
        public IValueObject<double> ZMin { get; }
    }
}
