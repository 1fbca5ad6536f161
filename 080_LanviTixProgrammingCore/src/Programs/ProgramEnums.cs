using System;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Parts of a position.
/// </summary>
[Flags]
public enum PositionParts
{
    /// <summary>
    /// Flags: each coordinate takes one bit, so parts combine with bitwise OR.
    /// </summary>
    None = 0,
    X = 1,
    Y = 2,
    Z = 4,
    A = 8,
    B = 16,
    C = 32,
    Status = 64,
    Turn = 128,
    E1 = 256,
    E2 = 512,
    E3 = 1024,
    E4 = 2048,
    E5 = 4096,
    E6 = 8192,
    /// <summary>
    /// All sets bits 0 to 13, which is every part from X through E6 (16383 = 2^14 - 1).
    /// </summary>
    All = 16383,
    /// <summary>
    /// Robot is X through Turn without the external axes (255 = 2^8 - 1).
    /// </summary>
    Robot = 255,
    /// <summary>
    /// Frame is only X, Y, Z, A, B and C (63 = 2^6 - 1), with no Status or Turn.
    /// </summary>
    Frame = 63,
    // The robot's joint axes (011).
    A1 = 16384,
    A2 = 32768,
    A3 = 65536,
    A4 = 131072,
    A5 = 262144,
    A6 = 524288,
}

/// <summary>
/// Types of changes of provided program managers.
/// </summary>
public enum ProgramManagersChangeType
{
    /// <summary>
    /// A program manager was added.
    /// </summary>
    Added,

    /// <summary>
    /// A program manager was removed.
    /// </summary>
    Removed,
}

/// <summary>
/// Various modes of synchronization of a managed program.
/// </summary>
public enum SynchronizationMode
{
    /// <summary>
    /// The program is synchronized automatically.
    /// </summary>
    Automatic,

    /// <summary>
    /// The program is synchronized manually.
    /// </summary>
    Manual,

    /// <summary>
    /// Synchronization is not allowed.
    /// </summary>
    NotAllowed,
    // Names of the other version (011).
    Bidirectional = Automatic,
    Synchronized = Automatic,
    None = NotAllowed,
    SystemOnly = 3,
}

/// <summary>
/// Various states of synchronization of a managed program.
/// </summary>
public enum SynchronizationState
{
    /// <summary>
    /// The program and KRL are synchronized.
    /// </summary>
    Synchronized,

    /// <summary>
    /// The KRL is newer than the program.
    /// </summary>
    KrlIsNewer,

    /// <summary>
    /// The program is newer than the KRL.
    /// </summary>
    ProgramIsNewer,

    /// <summary>
    /// Both the program and the KRL have changed.
    /// </summary>
    Conflict,
    Equal,
    InSync,
    None = 10,
    // Names of the other version (011).
    UpToDate = Synchronized,
    Healthy = Synchronized,
    Original = Synchronized,
    Changed = ProgramIsNewer,
    Modified = ProgramIsNewer,
    KrlOutOfSync = ProgramIsNewer,
    Unsafe = 7,
    VersionUpdateRequired = 8,
}
