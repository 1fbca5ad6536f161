namespace BelneVel.AFApplicationCore.FileService
{
using System;
using System.Collections.Generic;

/// <summary>
/// The files chosen by the user, with a helper that runs an action on each of them.
/// </summary>
public interface IFileServiceResult
{
    /// <summary> Gets the file names. </summary>
    /// <value> The file names. </value>
    IEnumerable<string> FileNames { get; }

    /// <summary> Calls the process function on every file name. </summary>
    /// <param name="action"> The processing function. </param>
    void ProcessFiles(Action<string> action);
}
}
