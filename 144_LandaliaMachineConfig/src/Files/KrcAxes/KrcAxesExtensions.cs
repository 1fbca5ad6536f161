/*
 * Maps the ControlType attribute text of an axis to the ControlType enum. The text is compared
 * case-insensitively using the invariant culture, and a missing attribute or any unrecognised text
 * gives Undefined.
 */
using System;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    internal static class KrcAxesExtensions
    {
        public static ControlType GetControlType(this KrcAxesAxisElement axis)
        {
            // A null axis throws instead of mapping to Undefined.
            if (axis == null)
            {
                throw new ArgumentNullException("axis");
            }

            // Each check reads the attribute again. For example, "positioncontrol" matches here,
            // but "PositionControl " with a trailing space matches no branch and ends as
            // Undefined.
            if (string.Equals(axis.ControlType, "PositionControl", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return ControlType.PositionControl;
            }

            if (string.Equals(axis.ControlType, "PositionTorqueControl", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return ControlType.PositionTorqueControl;
            }

            if (string.Equals(axis.ControlType, "PositionForceControl", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return ControlType.PositionForceControl;
            }

            if (string.Equals(axis.ControlType, "VelocityControl", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return ControlType.VelocityControl;
            }

            return ControlType.Undefined;
        }
    }
}
