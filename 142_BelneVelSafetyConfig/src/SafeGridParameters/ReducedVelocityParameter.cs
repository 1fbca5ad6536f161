/*
 * Supplies fixed and per-axis parameter ids for the ReducedVelocity section, plus a static regex
 * that recognises ids in that section.
 */
using BelneVel.CoreUtil.Attributes;
using System.Text.RegularExpressions;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class ReducedVelocityParameter : IReducedVelocityParameter
    {
        /// <summary>
        /// Only the prefix is checked, with no separator, so Cartesian ids such as
        /// "ReducedVelocityCartesian\enabled" match too.
        /// </summary>
        private static readonly Regex reducedVelocitiesRegex = new Regex(@"^ReducedVelocity.*");

        public string AxisVelocityLinearId => "ReducedVelocity\\globalAxisVel_lin";

        public string AxisVelocityRotationalId => "ReducedVelocity\\globalAxisVel_rot";

        public string EnabledId => "ReducedVelocity\\enabled";

        public Regex ReducedVelocitiesRegex => reducedVelocitiesRegex;

        /// <summary>
        /// The axis number is inserted as is; for example, axis 2 gives
        /// "ReducedVelocity\Axis2_enabled".
        /// </summary>
        public string GetAxisEnabledId(uint axisNumber)
        {
            return string.Format("ReducedVelocity\\Axis{0}_enabled", axisNumber);
        }

        public string GetAxisLinearId(uint axisNumber)
        {
            return string.Format("ReducedVelocity\\Axis{0}_inpRedVel_lin", axisNumber);
        }

        public string GetAxisRotatoryId(uint axisNumber)
        {
            return string.Format("ReducedVelocity\\Axis{0}_inpRedVel_rot", axisNumber);
        }
    }
}
