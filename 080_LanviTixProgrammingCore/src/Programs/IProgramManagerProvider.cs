using Landalia.ControllerFiles;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using TelveVo.Create3D;
using BelneVel.Krl2.Io;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a provider for <see cref="IProgramManager"/>.
/// </summary>
public interface IProgramManagerProvider
{
    /// <summary>
    /// Occurs when a provided <see cref="IProgramManager"/> has changed.
    /// </summary>
    event EventHandler<ProgramManagersChangedEventArgs> ManagersChanged;

    /// <summary>
    /// Occurs when an online <see cref="IProgramManager"/> has changed.
    /// </summary>
    event EventHandler<ProgramManagersChangedEventArgs> OnlineManagersChanged;

    /// <summary>
    /// Gets a readonly collection of all provided <see cref="IProgramManager"/>.
    /// </summary>
    IReadOnlyCollection<IProgramManager> Managers { get; }

    /// <summary>
    /// Gets a readonly collection of all available <see cref="IProgramManager"/>s that are online controllers
    /// or have a file system id.
    /// </summary>
    IReadOnlyCollection<IProgramManager> OnlineManagers { get; }

    /// <summary>
    /// Gets the corresponding <see cref="IProgramManager"/> for the given <see cref="ISimComponent"/> if any.
    /// </summary>
    IProgramManager? GetProgramManager(ISimComponent component);

    /// <summary>
    /// Gets the corresponding <see cref="IProgramManager"/> for the given <see cref="ILazyLoadingModel"/> if any.
    /// </summary>
    IProgramManager? GetProgramManager(ILazyLoadingModel model);

    /// <summary>
    /// Gets the <see cref="IProgramManager"/> with the given file system id if any.
    /// </summary>
    IProgramManager? GetProgramManagerForFileSystemId(string id);

    /// <summary>
    /// Gets the <see cref="IManagedProgram"/> that contains the given <see cref="IProgram"/>.
    /// </summary>
    IManagedProgram? GetManagedProgram(IProgram program);

    /// <summary>
    /// Gets the <see cref="IManagedProgram"/> that contains the given <see cref="IKrlFile"/>.
    /// </summary>
    IManagedProgram? GetManagedProgram(IKrlFile file);

    /// <summary>
    /// Gets the <see cref="IManagedDirectory"/> that belongs to the given <see cref="IKrlDirectory"/>.
    /// </summary>
    IManagedDirectory? GetManagedDirectory(IKrlDirectory krlDirectory);

    /// <summary>
    /// Gets the <see cref="IProgramManager"/> for the given <see cref="ISimComponent"/> that is identified as an online
    /// controller if any.
    /// </summary>
    IProgramManager? GetOnlineProgramManager(ISimComponent component);

    /// <summary>
    /// Suspends events of the given <see cref="IProgramManager"/>.
    /// </summary>
    IDisposable Suspend(IProgramManager programManager);

    /// <summary>
    /// Returns all available program managers from <see cref="Managers"/> and <see cref="OnlineManagers"/>.
    /// </summary>
    IEnumerable<IProgramManager> GetAllManagers();
}
