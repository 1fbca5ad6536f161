namespace LanviTix.ProgrammingCore.Statements;

/// <summary>
/// Various kinds of motions.
/// </summary>
public enum MotionKind
{
    /// <summary>
    /// Classic motions versus spline motions.
    /// </summary>
    Classic,
    Spline,
    // Values of other versions' callers that the first two do not cover (their names for Classic and
    // Spline are written as Classic/Spline where they are used, so ToString() keeps the names above).
    Ptp = 10,
    Cpp,
    Expert,
    // The approach/depart statements (013): no reference motion, circular motions.
    Null = -1,
    Circ = 20,
}

/// <summary>
/// Various spline block types of motions.
/// </summary>
public enum MotionSplineBlockType
{
    /// <summary>
    /// Spline blocks are either Cartesian spline blocks or PTP spline blocks.
    /// </summary>
    Spline,
    PtpSpline,
    Ptp = PtpSpline,
    PtpSplineBlock = PtpSpline,
    PtpSplx = 10,
    ExpertSpline,
    Aux,
}

/// <summary>
/// Various types of motion statements.
/// </summary>
public enum MotionStatementType
{
    /// <summary>
    /// Custom covers motion statements that are not Lin, Ptp, Circ or Spl.
    /// </summary>
    Lin,
    Ptp,
    Circ,
    Spl,
    Custom,
    // Values of other versions' callers that the five above do not cover (their names for the five, e.g.
    // LIN, LinearMotion, CircMotion, SplineMotion, are written as the five where they are used, so
    // ToString() keeps the names above; 074 asks its forms by that name).
    Hop = 10,
    Unknown,
    // 021's version: a CIRC given with its help point as one statement (no statement here has that type).
    CIRCH = 20,
}

/// <summary>
/// Various patterns of previous statements.
/// </summary>
public enum PreviousStatementType
{
    /// <summary>
    /// Tells whether the previous statement is reached only under a condition or always.
    /// </summary>
    ConditionalPrevious,
    UnconditionalPrevious,
    Conditional,
    Unconditional
}

/// <summary>
/// Various relations a relative motion refers to.
/// </summary>
public enum RelativeMotionRelation
{
    /// <summary>
    /// Undefined means no relation is set; a relative motion otherwise refers to the base or to the
    /// tool.
    /// </summary>
    Undefined,
    Base,
    Tool,
    None = Undefined,
    Unselected = Undefined,
    RelativeBase = Base,
    RelativeTool = Tool,
    Trans = 3,
    Rot = 4
}

/// <summary>
/// Various states of a statement.
/// </summary>
public enum StatementState
{
    /// <summary>
    /// Ready is the only state in which a statement is not being loaded or torn down.
    /// </summary>
    Ready,
    Loading,
    Removing,
    Closing,
    Disconnected,
    TakingDown,
    TransitionToDisconnected,
    Creating = 10,
    Created,
    Deserializing,
    Deleted,
    Removed,
}
