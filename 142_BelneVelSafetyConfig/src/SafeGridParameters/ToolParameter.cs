/*
 * Extends the 8.3 tool parameters and changes one thing: GetSphereIndex returns an id such as
 * "Tool2\SphereIndex5" for tool 2 and sphere 5, where the base returns an empty string.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    public class ToolParameter : ToolParameter83
    {
        public ToolParameter(
            IIndexedResourceAccessor resources) : base(resources)
        {

        }

        public override string GetSphereIndex(uint toolNumber, uint sphereNumber)
        {
            return string.Format("Tool{0}\\SphereIndex{1}", toolNumber, sphereNumber);
        }
    }
}
