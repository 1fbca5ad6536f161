using BelneVel.Krl2.Io;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LanviTix.ProgrammingCore.Online;

/// <summary>
/// Interface that describes the behavior of a file that is used for an <see cref="IOnlineKrlFileSystem"/>.
/// </summary>
public interface IOnlineKrlFile : IKrlFile
{
    /// <summary>
    /// Refreshes the informations of this file instance.
    /// </summary>
    Task RefreshAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Occurs when file content is changed.
    /// </summary>
    event EventHandler<KrlFileEventArgs> FileChanged;

    /// <summary>
    /// Occurs when the file is deleted.
    /// </summary>
    event EventHandler<KrlFileEventArgs> FileDeleted;
}

/// <summary>
/// Interface that describes the behavior of a file system that is used within an online program manager
/// to provide connections to, e.g., a real robot controller.
/// </summary>
// ReSharper disable once InconsistentNaming
public interface IOnlineKrlFileSystem : IKrlFileSystem, IDisposable
{
    /// <summary>
    /// Creates a file at the given path.
    /// </summary>
    void CreateFile(string path);

    /// <summary>
    /// Creates a directory at the given path.
    /// </summary>
    void CreateDirectory(string path);

    /// <summary>
    /// Deletes the file at the given path.
    /// </summary>
    void DeleteFile(string path);

    /// <summary>
    /// Deletes the directory at the given path.
    /// </summary>
    void DeleteDirectory(string path);

    /// <summary>
    /// Returns whether the file at the given path exists.
    /// </summary>
    bool FileExists(string path);

    /// <summary>
    /// Gets the directories within the directory at the given path.
    /// </summary>
    string[] GetDirectories(string path);

    /// <summary>
    /// Gets the files within the directory at the given path.
    /// </summary>
    string[] GetFiles(string path);

    /// <summary>
    /// Gets the checksum of the file at the given path.
    /// </summary>
    string GetFileChecksum(string path);

    /// <summary>
    /// Moves the given file to the given destination.
    /// </summary>
    void Move(IOnlineKrlFile file, string destination);

    /// <summary>
    /// Is called when the given file was changed.
    /// </summary>
    void OnChanged(IOnlineKrlFile file);

    /// <summary>
    /// Is called when the given file was created.
    /// </summary>
    void OnCreated(IOnlineKrlFile file);

    /// <summary>
    /// Is called when the given directory was created.
    /// </summary>
    void OnCreated(IOnlineKrlDirectory directory);

    /// <summary>
    /// Is called when the given file was moved.
    /// </summary>
    void OnMoved(IOnlineKrlFile file, string oldPath);

    /// <summary>
    /// Opens a read-stream for the file at the given path.
    /// </summary>
    System.IO.Stream OpenRead(string path);

    /// <summary>
    /// Refreshes the whole file system.
    /// </summary>
    void Refresh();

    /// <summary>
    /// Refreshes the file system at the given path.
    /// </summary>
    void Refresh(string path);

    /// <summary>
    /// Refreshes the given file.
    /// </summary>
    void Refresh(IOnlineKrlFile file);

    /// <summary>
    /// Refreshes the given directory.
    /// </summary>
    void Refresh(IOnlineKrlDirectory directory);
}

/// <summary>
/// Various states of an online connection.
/// </summary>
public enum OnlineConnectionState
{
    /// <summary>
    /// Currently no connection exists.
    /// </summary>
    NoConnection,

    /// <summary>
    /// A connection is currently being established.
    /// </summary>
    Connecting,

    /// <summary>
    /// The connection has been created.
    /// </summary>
    Connected,

    /// <summary>
    /// Names of the other version (198): Disconnected is no connection, NotAvailable below it (no
    /// controller to connect to); SessionConnectionEstablished and Running are a made connection.
    /// </summary>
    Disconnected = NoConnection,
    NotAvailable = -1,
    SessionConnectionEstablished = Connected,
    Running = Connected,
    // Names of the other version (011).
    NotConnected = NoConnection,
    ConnectingNow = Connecting,
    ConnectionEstablished = Connected,
    ConnectionFailed = 3,
    // Name of the other version (041): its handler is 198's online simulation connection, so connected is connected to the live simulation.
    ConnectedToLiveSimulation = Connected,
}

/// <summary>
/// Various states of an online robot component.
/// </summary>
public enum OnlineState
{
    /// <summary>
    /// The robot is currently not connected.
    /// </summary>
    NotConnected,
    /// <summary>
    /// A connection is currently established, but not finished yet.
    /// </summary>
    Connecting,
    /// <summary>
    /// The robot is connected.
    /// </summary>
    Connected,
    /// <summary>
    /// The robot is connected and an warning has occured.
    /// </summary>
    Warning,
    /// <summary>
    /// The robot is connected and an error has occured.
    /// </summary>
    Error,
    // Names of the other version (011).
    Wait = 5,
    Loading = 6,
}

/// <summary>
/// Types of online connection messages.
/// </summary>
public enum OnlineConnectionMessageType
{
    /// <summary>
    /// An informational message.
    /// </summary>
    Info,

    /// <summary>
    /// A warning message.
    /// </summary>
    Warning,

    /// <summary>
    /// An error message.
    /// </summary>
    Error,

    /// <summary>
    /// Name of the other version (198) for an error message.
    /// </summary>
    Failure = Error,
}

/// <summary>
/// Various modes relevant for simulations.
/// </summary>
// ReSharper disable once InconsistentNaming
public enum SimulationMode
{
    /// <summary>
    /// The <see cref="SimulationMode"/> for debugging.
    /// </summary>
    Debug,

    /// <summary>
    /// The <see cref="SimulationMode"/> for trying program inside the simulation.
    /// </summary>
    Attach,

    /// <summary>
    /// The <see cref="SimulationMode"/> for the RCS.
    /// </summary>
    Rcs,

    /// <summary>
    /// Names of the other version (198): Offline is the debug simulation, Online the simulation
    /// attached to a controller; Live (the controller's motion shown while it runs) and SafeOnline
    /// (online with the safety of the controller) have values of their own.
    /// </summary>
    Offline = Debug,
    Online = Attach,
    Live = 3,
    SafeOnline = 4,
    // Names of the other version (011).
    DebugMode = Debug,
    AttachToController = Attach,
    OnlineSimulation = Attach,
    Real = 3,
    // The integrated simulation without the virtual controller's interpreters (011).
    IntegratedNoVCInterpreters = 4,
    // The offline simulation with the motion in RRS (011): a value of its own.
    OfflineInRrs = 5,
}
