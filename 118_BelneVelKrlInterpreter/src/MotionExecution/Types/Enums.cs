/*
 * Enumerations for circle type, interpolation mode, orientation type and target type, which
 * IMotionData, the position calculation and the target descriptions refer to.
 */
namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    public enum CircType
    {
        Base,
        Path,
        RELATIVE,
        Tangential
    }

    /// <summary>
    /// Passed to both conversion methods of IMotionFeaturePositionCalculation.
    /// </summary>
    public enum InterpolationMode
    {
        Base,
        Tool,
        Tcp,
        IP_RC
    }

    public enum OrientationType { Variable, Constant, Joint, Ignore, Unset, Direction }

    public enum TargetType { Absolute, Relative, Base, Tool, Last }
}
