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
    CONVENTIONAL = Classic,
    DEFAULT = Classic,
    Normal = Classic,
    Joint = Classic,
    Ptp = 10,
    Cpp,
    Expert,
    // Names the approach/depart statements (013) use: no reference motion, conventional (joint) motions, circular motions, spline PTP.
    Null = -1,
    Joints = Classic,
    Circ = 20,
    SplinePtp = Spline,
    // Names 021's path creator uses: the default (classic) motions, classic LIN motions.
    Default = Classic,
    Lin = Classic,
    LIN = Classic,
    PTP = Ptp,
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
    CIRC = Circ,
    LIN = Lin,
    PTP = Ptp,
    SPL = Spl,
    CircMotion = Circ,
    Circular = Circ,
    JointMotion = Ptp,
    LinearMotion = Lin,
    SplineMotion = Spl,
    ExpertSpline = Spl,
    Spline = Spl,
    Hop = 10,
    Unknown,
    // 021's version: the type a new motion statement has before it is set (the first value), and a CIRC given
    // with its help point as one statement (no statement here has that type).
    Default = Lin,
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
