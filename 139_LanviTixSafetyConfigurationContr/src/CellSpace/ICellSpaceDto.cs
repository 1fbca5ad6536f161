/*
 * Height range of the cell space, with each bound carrying its unit.
 */
namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public interface ICellSpaceDto
    {
        IValueObject<double> ZMax { get; }

        IValueObject<double> ZMin { get; }
    }
}
