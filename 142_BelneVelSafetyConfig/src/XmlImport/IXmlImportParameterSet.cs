/*
 * Bundles ten get-only parameter objects from the SafeGrid parameter and safety product
 * namespaces. They cover axis ranges, cell space, general and range monitoring, both reduced
 * velocity kinds, safety product ids, SopGlobal values, tools and tool spheres.
 */
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;

namespace BelneVel.SafetyConfig.XmlImport
{
    public interface IXmlImportParameterSet
    {
        IAxisRangeParameter AxisRangeParameter { get; }

        ICellSpaceParameter CellSpaceParameter { get; }

        IGeneralParameter GeneralParameter { get; }

        IRangeMonitoringParameter RangeMonitoringParameter { get; }

        IReducedVelocityCartesianParameter ReducedVelocityCartesianParameter { get; }
        IReducedVelocityParameter ReducedVelocityParameter { get; }
        ISafetyProductParameterIds SafetyProductParameterIds { get; }

        ISopGlobalParameter SopGlobalParameter { get; }
        IToolParameter ToolParameter { get; }

        IToolSphereParameter ToolSphereParameter { get; }
    }
}
