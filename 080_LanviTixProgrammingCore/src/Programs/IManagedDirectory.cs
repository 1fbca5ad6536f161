using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore;
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Programs;

/// <summary>
/// Interface that describes the behavior of a managed directory.
/// </summary>
public interface IManagedDirectory
{
    /// <summary>
    /// Gets the <see cref="IProgramManager"/> of this directory.
    /// </summary>
    IProgramManager Manager { get; }

    /// <summary>
    /// Gets the parent directory.
    /// </summary>
    IManagedDirectory? Parent { get; }

    /// <summary>
    /// Gets the full path of this directory.
    /// </summary>
    string FullPath { get; }

    /// <summary>
    /// Gets the name of this directory.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the programs of this directory.
    /// </summary>
    IReadOnlyCollection<IManagedProgram> Programs { get; }

    /// <summary>
    /// Gets the directories of this directory.
    /// </summary>
    IReadOnlyCollection<IManagedDirectory> Directories { get; }

    /// <summary>
    /// Gets a value indicating whether this directory is valid.
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Gets a value indicating whether this directory is a system directory.
    /// </summary>
    bool IsSystemDirectory { get; }

    /// <summary>
    /// Gets a value indicating whether this directory is readonly.
    /// </summary>
    bool IsReadOnly { get; }

    /// <summary>
    /// Gets the <see cref="IKrlDirectory"/> of this directory.
    /// </summary>
    IKrlDirectory KrlDirectory { get; }

    /// <summary>
    /// Performs a soft delete of this directory.
    /// </summary>
    void Delete();

    /// <summary>
    /// Create a new program inside this directory.
    /// </summary>
    /// <param name="name">The program name to use.</param>
    /// <returns>A <see cref="IManagedProgram"/> that represents the created program.</returns>
    /// <exception cref="ProgramCoreException">
    /// Is thrown when creating a program with an invalid name or restriction has been breached (e.g. creating program in
    /// system folder).
    /// </exception>
    IManagedProgram CreateProgram(string name);

    /// <summary>
    /// Create a new program inside this directory with the given <paramref name="krlSourceContent"/> and the given
    /// <paramref name="krlDatContent"/>.
    /// </summary>
    /// <param name="name">The program name to use.</param>
    /// <param name="krlSourceContent">The content of the .src file that should be used.</param>
    /// <param name="krlDatContent">The content of the .dat file that should be used.</param>
    /// <returns>A <see cref="IManagedProgram"/> that represents the created program.</returns>
    /// <exception cref="ProgramCoreException">
    /// Is thrown when creating a program with an invalid name or restriction has been breached (e.g. creating program in
    /// system folder).
    /// </exception>
    IManagedProgram CreateProgram(string name, string krlSourceContent, string krlDatContent);

    /// <summary>
    /// Create a new submit inside this directory.
    /// </summary>
    /// <param name="name">The program name to use.</param>
    /// <returns>A <see cref="IManagedProgram"/> that represents the created program.</returns>
    /// <exception cref="ProgramCoreException">
    /// Is thrown when creating a program with an invalid name or restriction has been breached (e.g. creating program in
    /// system folder).
    /// </exception>
    IManagedProgram CreateSubmit(string name);

    /// <summary>
    /// Create a new submit inside this directory with the given <paramref name="krlSourceContent"/>.
    /// </summary>
    /// <param name="name">The program name to use.</param>
    /// <param name="krlSourceContent">The content of the KRL file that should be used.</param>
    /// <returns>A <see cref="IManagedProgram"/> that represents the created program.</returns>
    /// <exception cref="ProgramCoreException">
    /// Is thrown when creating a program with an invalid name or restriction has been breached (e.g. creating program in
    /// system folder).
    /// </exception>
    IManagedProgram CreateSubmit(string name, string krlSourceContent);

    /// <summary>
    /// Returns the <see cref="IManagedProgram"/> that has the given <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The program name to get.</param>
    /// <returns>The program with the given name or null.</returns>
    IManagedProgram? GetProgram(string name);

    /// <summary>
    /// Deletes the program with the given <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The program name to delete.</param>
    void DeleteProgram(string name);

    /// <summary>
    /// Moves the program with the given <paramref name="name"/> to the given <paramref name="newFullPath"/>.
    /// </summary>
    /// <param name="name">The name of the program to move.</param>
    /// <param name="newFullPath">The new full path of the program.</param>
    void MoveProgram(string name, string newFullPath);

    /// <summary>
    /// Creates a new directory with the given name.
    /// </summary>
    /// <param name="name">The directory name to use.</param>
    /// <returns>A <see cref="IManagedDirectory"/> that represents the created directory.</returns>
    IManagedDirectory CreateDirectory(string name);

    /// <summary>
    /// Gets the <see cref="IManagedDirectory"/> with the given <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The directory name to get.</param>
    /// <returns>The directory with the given name or null.</returns>
    IManagedDirectory? GetDirectory(string name);

    /// <summary>
    /// Deletes the directory with the given <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The directory name to delete.</param>
    void DeleteDirectory(string name);
}
