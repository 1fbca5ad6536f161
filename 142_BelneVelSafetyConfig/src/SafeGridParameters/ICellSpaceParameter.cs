/*
 * Supplies parameter ids for the cell space: the enable flag, the Z limits, and the X, Y and
 * enable ids of each polygon node. It also gives a regex matching node ids and the maximum node
 * count.
 */
namespace BelneVel.SafetyConfig.SafeGridParameters
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Parameter ids of the cell space.
    /// </summary>
    public interface ICellSpaceParameter
    {
        string EnabledId { get; }

        Regex PolyNodesRegex { get; }

        uint SpaceDataCellSpacePolygonNodesCountMax { get; }

        string ZMaxId { get; }

        string ZMinId { get; }

        string GetPolyNodeEnabledEnumLabel(string value);

        string GetPolyNodeEnabledId(uint nodeNumber);

        string GetPolyNodeXId(uint nodeNumber);

        string GetPolyNodeYId(uint nodeNumber);
    }
}
