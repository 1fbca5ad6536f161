namespace BelneVel.KrlInterpreter.MotionExecution
{
    /// <summary>
    /// None means no braking requested; F and FF are distinct brake modes passed to BrakePath.
    /// </summary>
    public enum BrakeMode { None, F, FF }
    public enum CircAuxiliaryPointOrientation { Interpolate, Ignore, Consider, Invalid }
    public enum CircTargetPointOrientation { Interpolate, Extrapolate, Invalid }
    /// <summary>
    /// None means exact stop; each other value names the approximation criterion in use.
    /// </summary>
    public enum ApproximationCriteria { None, CPTP, CDIS, CORI, CVEL, CSPL, CAPX }
    public enum PalletizingMode { NotActive, Active }

    /// <summary>
    /// RampDown and PathMaintaining are the two stop kinds accepted by StopRobot.
    /// </summary>
    public enum RobotStopType { RampDown, PathMaintaining }

    public enum SplineMotionProfile { Opt, Cart }

    public enum MessageSeverity
    {
        None,
        Information,
        Warning,
        Error
    }
}
