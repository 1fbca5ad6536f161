using TelveVo.Create3D;
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Transformation;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a program manager.
/// </summary>
public interface IProgramManager
{
    /// <summary>
    /// Occurs when the program manager is disposed.
    /// </summary>
    event EventHandler Disposed;

    /// <summary>
    /// Occurs when the program manager was deleted.
    /// </summary>
    event EventHandler Deleted;

    /// <summary>
    /// Occurs when a program was created.
    /// </summary>
    event EventHandler<ManagedProgramEventArgs> ProgramCreated;

    /// <summary>
    /// Occurs when a program was deleted.
    /// </summary>
    event EventHandler<ManagedProgramEventArgs> ProgramDeleted;

    /// <summary>
    /// Occurs when a program was moved.
    /// </summary>
    event EventHandler<ManagedProgramMovedEventArgs> ProgramMoved;

    /// <summary>
    /// Occurs when a program was changed.
    /// </summary>
    event EventHandler<ManagedProgramEventArgs> ProgramChanged;

    /// <summary>
    /// Occurs when a directory was added.
    /// </summary>
    event EventHandler<ManagedDirectoryEventArgs> DirectoryAdded;

    /// <summary>
    /// Occurs when a directory was deleted.
    /// </summary>
    event EventHandler<ManagedDirectoryEventArgs> DirectoryDeleted;

    /// <summary>
    /// Occurs when the active program has changed.
    /// </summary>
    event EventHandler<ActiveManagedProgramChangedEventArgs> ActiveProgramChanged;

    /// <summary>
    /// Occurs when the <see cref="SynchronizationState"/> of a program has changed.
    /// </summary>
    event EventHandler<ManagedProgramSynchronizationStateChangedEventArgs> ProgramSynchronizationStateChanged;

    /// <summary>
    /// Is called when the <see cref="IsReady"/> property has changed.
    /// </summary>
    event EventHandler IsReadyChanged;

    /// <summary>
    /// Gets the provider of all active - normal - program managers.
    /// </summary>
    IProgramManagerProvider ApplicationPrograms { get; }

    /// <summary>
    /// Gets the root directory of this manager.
    /// </summary>
    IManagedDirectory Root { get; }

    /// <summary>
    /// Gets the <see cref="IRobotExecutor"/> of this program manager.
    /// </summary>
    IRobotExecutor? Executor { get; }

    /// <summary>
    /// Gets the <see cref="IKrlRobotExecutor"/> of this program manager.
    /// </summary>
    IKrlRobotExecutor? KrlExecutor { get; }

    /// <summary>
    /// Gets the <see cref="ISimComponent"/> of this program manager.
    /// </summary>
    ISimComponent? Component { get; }

    /// <summary>
    /// Gets the <see cref="IKrlFileSystem"/> of this program manager.
    /// </summary>
    IKrlFileSystem KrlFileSystem { get; }

    /// <summary>
    /// Gets the <see cref="IKrlModelManager"/> of this program manager.
    /// </summary>
    IKrlModelManager KrlModelManager { get; }

    /// <summary>
    /// Gets the active program.
    /// </summary>
    IManagedProgram? ActiveProgram { get; }

    /// <summary>
    /// Gets the <see cref="ISimulationConfiguration"/> of this program manager.
    /// </summary>
    ISimulationConfiguration? SimulationConfiguration { get; }

    /// <summary>
    /// Gets a value indicating whether synchronization is currently running.
    /// </summary>
    bool IsSynchronizing { get; }

    /// <summary>
    /// Gets a value indicating whether this program manager is currently readonly.
    /// </summary>
    bool IsReadOnly { get; }

    /// <summary>
    /// Gets a value indicating whether this program manager is ready.
    /// </summary>
    bool IsReady { get; }

    /// <summary>
    /// Returns the <see cref="IKrlModel"/> of this manager.
    /// </summary>
    IKrlModel GetKrlModel();

    /// <summary>
    /// Returns the lazy <see cref="IKrlModel"/> of this manager.
    /// </summary>
    ILazyLoadingModel GetLazyKrlModel();

    /// <summary>
    /// Synchronizes all programs from the program manager to the KRL file system.
    /// </summary>
    /// <remarks>
    /// Might throw an exception if the target directory does not exist or a program to synchronize does not exist.
    /// </remarks>
    void SynchronizeToKrl(bool throwException);

    /// <summary>
    /// Synchronizes all programs from the KRL file system to the program manager.
    /// </summary>
    /// <remarks>
    /// Might throw an exception if a program does not exist.
    /// </remarks>
    void SynchronizeToPrograms(bool throwException);

    /// <summary>
    /// Does a bi-directional synchronization of all of <see cref="ProgramType.NormalProgram"/> between the
    /// program manager and KRL file system.
    /// </summary>
    /// <remarks>
    /// Take care with <see cref="SynchronizationMode"/> that is applied to each normal program before invoking this method.
    /// </remarks>
    void Synchronize(bool throwException);

    /// <summary>
    /// Resets all system programs to their default content.
    /// </summary>
    void ResetSystemPrograms();
}

/// <summary>
/// Represents the method that handles a file created in the file system.
/// </summary>
public delegate void FileCreatedInFileSystem(object sender);

/// <summary>
/// Represents the method that handles a file created in the simulation.
/// </summary>
public delegate void FileCreatedInSimEvent(object sender);
