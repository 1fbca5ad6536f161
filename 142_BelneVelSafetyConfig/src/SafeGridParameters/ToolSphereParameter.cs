/*
 * Extends the 8.3 sphere parameters with fixed counts of 96 spheres per configuration and 12 per
 * tool, and with pool id masks. Each mask has a "{0}" placeholder for string.Format; for example,
 * "ToolSphere{0}\X" with 5 gives "ToolSphere5\X".
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class ToolSphereParameter : ToolSphereParameter83
    {
        public ToolSphereParameter(
            IIndexedResourceAccessor resources) : base(resources)
        {

        }

        public override int? SpheresPerConfiguration => 96;

        public override int? SpheresPerTool => 12;

        public override string GetPoolCenterXIdMask()
        {
            return "ToolSphere{0}\\X";
        }

        public override string GetPoolCenterYIdMask()
        {
            return "ToolSphere{0}\\Y";
        }

        public override string GetPoolCenterZIdMask()
        {
            return "ToolSphere{0}\\Z";
        }

        public override string GetPoolEnabledIdMask()
        {
            return "ToolSphere{0}\\enabled";
        }

        public override string GetPoolRadiusIdMask()
        {
            return "ToolSphere{0}\\Radius";
        }
    }
}
