using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Krl;

/// <summary>
/// Interface that describes the behavior of a provider that creates and manages file systems
/// for <see cref="ISimComponent"/>s.
/// </summary>
public interface IKrlFileSystemProvider
{
    /// <summary>
    /// Creates the <see cref="IKrlFileSystem"/> for the given <see cref="IKrlRobotExecutor"/>.
    /// </summary>
    IKrlFileSystem CreateKrlFileSystem(IKrlRobotExecutor krlExecutor);

    /// <summary>
    /// Closes the given <see cref="IKrlFileSystem"/>. The file system should not be used anymore afterwards.
    /// </summary>
    void CloseFileSystem(IKrlFileSystem krlFileSystem);
}
