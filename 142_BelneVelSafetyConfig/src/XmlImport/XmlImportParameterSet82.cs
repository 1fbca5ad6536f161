/*
 * Holds the parameter descriptions for the oldest revision band, which XmlImportFactory uses below
 * DevUserRev80. The constructor fills all ten get-only properties once. Six of them receive the
 * resource accessor, while the product ids, general parameter and both reduced velocity members
 * are built without it.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.SafetyProducts;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.SafetyConfig.XmlImport
{
    /// <summary>
    /// Contains the necessary parameters for the xml import
    /// </summary>
    public class XmlImportParameterSet82 : IXmlImportParameterSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlImportParameterSet82"/> class.
        /// </summary>
        /// <param name="resources">Strings for resolving</param>
        [ExcludeFromAutomaticTest]
        public XmlImportParameterSet82(IIndexedResourceAccessor resources)
        {
            // The 82 variants of the product ids and the general parameter are the only
            // differences from XmlImportParameterSet83; every other member is of the same type.
            SafetyProductParameterIds = new SafetyProductParameterIds82();
            GeneralParameter = new GeneralParameter82();
            AxisRangeParameter = new AxisRangeParameter(resources);
            RangeMonitoringParameter = new RangeMonitoringParameter(resources);
            CellSpaceParameter = new CellSpaceParameter(resources);
            // Tool and tool sphere use the 83 variants here too, so this band shares them with the
            // 83 set, while XmlImportParameterSet uses the unversioned types.
            ToolParameter = new ToolParameter83(resources);
            SopGlobalParameter = new SopGlobalParameter(resources);
            ReducedVelocityCartesianParameter = new ReducedVelocityCartesianParameter();
            ReducedVelocityParameter = new ReducedVelocityParameter();
            ToolSphereParameter = new ToolSphereParameter83(resources);
        }

        public ISafetyProductParameterIds SafetyProductParameterIds { get; }

        public IGeneralParameter GeneralParameter { get; }

        public IAxisRangeParameter AxisRangeParameter { get; }

        public IRangeMonitoringParameter RangeMonitoringParameter { get; }

        public ICellSpaceParameter CellSpaceParameter { get; }

        public IToolParameter ToolParameter { get; }

        public ISopGlobalParameter SopGlobalParameter { get; }

        public IReducedVelocityCartesianParameter ReducedVelocityCartesianParameter { get; }

        public IReducedVelocityParameter ReducedVelocityParameter { get; }

        public IToolSphereParameter ToolSphereParameter { get; }
    }
}
