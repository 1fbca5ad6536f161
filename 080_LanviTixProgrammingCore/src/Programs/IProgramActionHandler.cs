/*
 * Declares the internal operations behind managed programs and directories. Tree operations take
 * the parent ManagedDirectory plus a name or path, while the remaining members group
 * synchronization and conflict handling with callbacks for changes coming from KRL files,
 * directories and IProgram objects.
 */
using TelveVo.Create3D;
using BelneVel.Krl2.Io;
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the handling of actions on managed programs and directories.
/// </summary>
internal interface IProgramActionHandler
{
    void SetDeleted();
    void DeleteDirectory(ManagedDirectory directory);
    /// <summary>
    /// Deletes by name or path below the given parent, unlike the overload above, which takes the
    /// directory itself.
    /// </summary>
    void DeleteDirectory(ManagedDirectory parent, string nameOrPath);
    void DeleteProgram(ManagedDirectory parent, string nameOrPath);
    ManagedDirectory CreateDirectory(ManagedDirectory parent, string nameOrPath);
    ManagedProgram CreateProgram(ManagedDirectory parent, string nameOrPath);
    ManagedProgram CreateProgram(ManagedDirectory parent, string nameOrPath, string krlSourceContent, string krlDatContent);
    ManagedProgram CreateSubmit(ManagedDirectory parent, string nameOrPath);
    ManagedProgram CreateSubmit(ManagedDirectory parent, string nameOrPath, string krlSourceContent);
    void MoveProgram(ManagedDirectory parent, string nameOrPath, string newFullPath);
    ManagedProgram? GetProgram(ManagedDirectory parent, string nameOrPath);
    ManagedDirectory? GetDirectory(ManagedDirectory parent, string nameOrPath);

    /// <summary>
    /// Takes a sequence, so several programs can be synchronized in one call.
    /// </summary>
    void Synchronize(IEnumerable<ManagedProgram> managedPrograms);
    void ActivateProgram(ManagedProgram managedProgram);
    void ResolveConflict(ManagedProgram managedProgram, ConflictResolution conflictResolution);

    /// <summary>
    /// Receives the state the program had before the change.
    /// </summary>
    void SynchronizationStateChanged(ManagedProgram managedProgram, SynchronizationState oldState);

    void KrlDirectoryCreated(IKrlDirectory directory);
    void KrlDirectoryDeleted(IKrlDirectory directory);

    void KrlFileMoved(IKrlFile file, string oldPath);
    void KrlFileChanged(IKrlFile file);
    void KrlFileDeleted(IKrlFile file);
    void KrlFileCreated(IKrlFile file);

    /// <summary>
    /// Mirrors the KRL-file callbacks for changes on the program-model side.
    /// </summary>
    void ProgramChanged(IProgram program);
    void ProgramNameChanged(IProgram program);
    void ProgramCreated(IProgram program);
    void ProgramDeleted(IProgram program);

    /// <summary>
    /// Passes no arguments, so the handler must determine the new active program itself.
    /// </summary>
    void ActiveProgramChanged();
}
