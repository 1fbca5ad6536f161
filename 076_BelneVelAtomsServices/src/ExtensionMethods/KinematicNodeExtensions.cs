/*
 * Treats a kinematic node as linear when its joint is translational, or external with its Linear
 * flag true.
 */
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.ExtensionMethods
{
    public static class KinematicNodeExtensions
    {
        public static bool IsLinear(this IKinematicNode node)
        {
            return (node.Joint.AxisType == AxisTypeEnum.Translational)
                || (node.Joint.AxisType == AxisTypeEnum.External && node.Joint.Linear == true);
        }
    }
}
