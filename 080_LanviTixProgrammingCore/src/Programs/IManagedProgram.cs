using TelveVo.Create3D;
using System.ComponentModel;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a managed program.
/// </summary>
/// <remarks>
/// This interface provides the possibility to add managed programs to folders like in modern IDEs.
/// </remarks>
public interface IManagedProgram : INotifyPropertyChanged
{
    /// <summary>
    /// Gets the <see cref="IProgramManager"/> of this program.
    /// </summary>
    IProgramManager Manager { get; }

    /// <summary>
    /// Gets the parent directory.
    /// </summary>
    IManagedDirectory Parent { get; }

    /// <summary>
    /// Gets the full path of this program.
    /// </summary>
    string FullPath { get; }

    /// <summary>
    /// Gets the name of this program.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the <see cref="IProgram"/> of this managed program.
    /// </summary>
    IProgram OriginalProgram { get; }

    /// <summary>
    /// Gets the type of this program.
    /// </summary>
    ProgramType ProgramType { get; }

    /// <summary>
    /// Gets the <see cref="IKrlFile"/> which represents a Source-File.
    /// </summary>
    IKrlFile KrlSourceFile { get; }

    /// <summary>
    /// Gets the <see cref="IKrlFile"/> which represents a Data-File.
    /// </summary>
    IKrlFile KrlDatFile { get; }

    /// <summary>
    /// Gets the current <see cref="SynchronizationState"/>.
    /// </summary>
    SynchronizationState SynchronizationState { get; }

    /// <summary>
    /// Gets the <see cref="SynchronizationMode"/>.
    /// </summary>
    SynchronizationMode SynchronizationMode { get; }

    /// <summary>
    /// Gets a value indicating whether this program is valid.
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Gets a value indicating whether this program is the default program of the robot.
    /// </summary>
    bool IsDefaultProgram { get; }

    /// <summary>
    /// Gets a value indicating whether this program is a system program.
    /// </summary>
    bool IsSystemProgram { get; }

    /// <summary>
    /// Gets a value indicating whether this program is a readonly program.
    /// </summary>
    bool IsReadOnly { get; }

    /// <summary>
    /// Gets a value indicating whether this program is the current active program.
    /// </summary>
    bool IsActive { get; }

    /// <summary>
    /// Gets a value indicating whether this program is the current selected program.
    /// </summary>
    bool IsSelected { get; }

    /// <summary>
    /// Gets a value indicating whether this program is currently synchronizing.
    /// </summary>
    bool IsSynchronizing { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this program is ignored when synchronizing controller programs.
    /// </summary>
    bool IsIgnoredOnControllerSync { get; set; }

    /// <summary>
    /// Gets a value indicating whether this program is hidden.
    /// </summary>
    bool IsHidden { get; }

    /// <summary>
    /// Gets the <see cref="ILineResolver"/> of this <see cref="IManagedProgram"/>.
    /// </summary>
    ILineResolver LineResolver { get; }

    /// <summary>
    /// Returns the corresponding <see cref="IKrlModule"/> for this program.
    /// </summary>
    /// <returns>Programs krl module.</returns>
    IKrlModule GetKrlModule();

    /// <summary>
    /// Returns the corresponding <see cref="IKrlModule"/> for this program.
    /// </summary>
    /// <param name="ensureParsedModule">Whether to parse the module or not.</param>
    /// <returns>Programs krl module.</returns>
    IKrlModule GetKrlModule(bool ensureParsedModule);

    /// <summary>
    /// Performs a soft delete of this program. Use <see cref="IManagedProgram.Parent"/> to remove from folder tree.
    /// </summary>
    void Delete();

    /// <summary>
    /// Performs a soft move of this program.
    /// </summary>
    void Move(string newFullPath);

    /// <summary>
    /// Resolves synchronization conflict
    /// </summary>
    /// <param name="conflictResolution">Specifies the conflict resolution to use.</param>
    void ResolveConflict(ConflictResolution conflictResolution);

    /// <summary>
    /// Synchronizes this program from KRL to this program or vice versa.
    /// </summary>
    void Synchronize();

    /// <summary>
    /// Specifies that the KRL-File should be overwritten with the content of this program.
    /// </summary>
    void ForceKrlIsNewer();

    /// <summary>
    /// Specifies that this program should be overwritten with the content of the KRL-File.
    /// </summary>
    void ForceProgramIsNewer();

    /// <summary>
    /// Activates this program.
    /// </summary>
    void Activate();
}

/// <summary>
/// Various types of managed programs.
/// </summary>
public enum ProgramType
{
    /// <summary>
    /// The <see cref="ProgramType"/> for a program with its src and dat files.
    /// </summary>
    NormalProgram,
    /// <summary>
    /// A "Source-Only" program means that it does not contain a dat-File
    /// </summary>
    SourceOnly,
    /// <summary>
    /// A "Data-Only" program means that it does not contain a src-File
    /// </summary>
    DataOnly,
    /// <summary>
    /// Program of type SUB.
    /// </summary>
    Submit,
    // Names of the other version (011).
    SubmitProgram = Submit,
    Sub = Submit,
    Binary = 4,
    Sequence = 5,
}

/// <summary>
/// Specifies how a conflict should be resolved.
/// </summary>
public enum ConflictResolution
{
    /// <summary>
    /// Use the program - overwrite KRL.
    /// </summary>
    UseProgram,

    /// <summary>
    /// Use the KRL - overwrite program.
    /// </summary>
    UseKrl
}
