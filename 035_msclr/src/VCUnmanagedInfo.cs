/// <summary>
/// Four enums name kinds of frames and targets, per-object consistency states for changes added,
/// modified or deleted by either of two sides, instance lifecycle steps and virtual-time modes.
/// </summary>
public enum CdObjectType
{
    MotionTarget,
    ConstantFrame,
    RotationFrame,
    TranslationFrame,
    MechanismFrame,
    OriginFrame,
    Any
}

public enum ConsistencyState
{
    NonExistent,
    Consistent,
    AddedBySim,
    AddedByVrc,
    ModifiedBySim,
    ModifiedByVrc,
    DeletedBySim,
    DeletedByVrc,
    AddedBySimRejected,
    AddedByVrcRejected,
    ModifiedBySimRejected,
    ModifiedByVrcRejected,
    DeletedBySimRejected,
    DeletedByVrcRejected,
    AnyState
}

public enum InstanceState
{
    None,
    Disconnected,
    Connected,
    Booted,
    Activated,
    Completed,

    // Names of the other version (198): Undefined is no state, Running an activated instance.
    Undefined = None,
    /// <summary>
    /// The aliases share values, so Undefined equals None (0) and Running equals Activated (4);
    /// turning 4 back into a name may give either.
    /// </summary>
    Running = Activated
}

public enum VirtualTimeState
{
    Interactive,
    Frozen,
    Running
}
