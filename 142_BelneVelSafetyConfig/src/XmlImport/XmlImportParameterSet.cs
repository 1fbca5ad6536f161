/*
 * Bundles the parameter descriptions the XML import uses for the newest revision band chosen by
 * XmlImportFactory. The constructor creates all ten members once, and the get-only properties
 * expose them unchanged. The resource accessor goes to six of the ten members, while the product
 * ids, general parameter and both reduced velocity members are built without it.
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
    public class XmlImportParameterSet : IXmlImportParameterSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlImportParameterSet"/> class.
        /// </summary>
        /// <param name="resources">Strings for resolving</param>
        [ExcludeFromAutomaticTest]
        public XmlImportParameterSet(IIndexedResourceAccessor resources)
        {
            // This set pairs the 83 product parameter ids with the unversioned GeneralParameter,
            // ToolParameter and ToolSphereParameter, whereas XmlImportParameterSet83 uses the 83
            // variants of those three.
            SafetyProductParameterIds = new SafetyProductParameterIds83();
            GeneralParameter = new GeneralParameter();
            AxisRangeParameter = new AxisRangeParameter(resources);
            RangeMonitoringParameter = new RangeMonitoringParameter(resources);
            CellSpaceParameter = new CellSpaceParameter(resources);
            ToolParameter = new ToolParameter(resources);
            SopGlobalParameter = new SopGlobalParameter(resources);
            // The two reduced velocity members take no resources and are of the same types in all
            // three parameter sets.
            ReducedVelocityCartesianParameter = new ReducedVelocityCartesianParameter();
            ReducedVelocityParameter = new ReducedVelocityParameter();
            // ToolSphereParameter here is the unversioned type; the 82 and 83 sets both build
            // ToolSphereParameter83 instead.
            ToolSphereParameter = new ToolSphereParameter(resources);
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
