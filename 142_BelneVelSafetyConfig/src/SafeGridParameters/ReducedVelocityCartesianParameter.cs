/*
 * Holds fixed parameter ids for the ReducedVelocityCartesian section: one enable flag and three
 * velocity ids, each a constant path with a single backslash separator.
 */
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class ReducedVelocityCartesianParameter : IReducedVelocityCartesianParameter
    {
        public string EnabledId => "ReducedVelocityCartesian\\enabled";

        public string VelocityId => "ReducedVelocityCartesian\\globalCartVel";

        public string VelocityTcpId => "ReducedVelocityCartesian\\inpRedVelCartVel";

        public string VelocityTcpT1Id => "ReducedVelocityCartesian\\T1CartVel";
    }
}
