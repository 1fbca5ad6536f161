/*
 * Enumerations shared across motion execution: brake modes, orientation rules for the circle
 * auxiliary point and target point, approximation criteria, palletizing modes, robot stop types,
 * spline motion profiles and message severity.
 */
namespace BelneVel.KrlInterpreter.MotionExecution
{
    public enum BrakeMode { None, F, FF, Category0, Category1, Category2 }
    /// <summary>
    /// Some circle auxiliary-point members have upper-case names alongside the descriptive ones;
    /// each is its own distinct value.
    /// </summary>
    public enum CircAuxiliaryPointOrientation { Interpolate, Ignore, Consider, Invalid, START, END, PATH, CONST }
    public enum CircTargetPointOrientation { Interpolate, Extrapolate, Invalid, PTP, C_DIS, C_ORI }
    /// <summary>
    /// Approximation1 and Approximation2 on IMotionTargetDescription are both of this type, so a
    /// target can carry two criteria.
    /// </summary>
    public enum ApproximationCriteria { None, CPTP, CDIS, CORI, CVEL, CSPL, CAPX, Point, Distance, Orientation, Velocity, Spline, Cp, StopAtTarget, ConBelowPtp, ConBelowPlanarPath, ConToTarget, ConOrientationInBestTime, ConVelocity, Accuracy }
    public enum PalletizingMode { NotActive, Active, Off, Ccs }

    public enum RobotStopType { RampDown, PathMaintaining }

    public enum SplineMotionProfile { Opt, Cart, Smooth, Trapezoid }

    /// <summary>
    /// Information has the value 1 and Info the value 4, so these two members are not equal when
    /// compared.
    /// </summary>
    public enum MessageSeverity
    {
        None,
        Information,
        Warning,
        Error,
        Info
    }
}
