namespace BelneVel.AFApplicationCore.Reporting
{
using System.Collections.Generic;
using System;

/// <summary>
/// File system access for report collection. It sits behind an interface so that time and IO can be
/// replaced.
/// </summary>
public interface IFileSource
{
    /// <summary> Gets the files. </summary>
    /// <param name="path"> Full pathname of the file. </param>
    /// <returns> The files. </returns>
    IEnumerable<FileData> GetFiles(string path);

    /// <summary> Delete the files. </summary>
    /// <param name="files"> The file data collection. </param>
    void DeleteFiles(IEnumerable<FileData> files);

    /// <summary> Creates a directory. </summary>
    /// <param name="path"> Full pathname of the file. </param>
    void CreateDirectory(string path);

    /// <summary>
    /// Gets time of the file source.
    /// </summary>
    DateTime CurrentTime { get;}

    /// <summary> Delete the directory. </summary>
    /// <param name="path"> Full pathname of the file. </param>
    void DeleteDirectory(string path);

    /// <summary> Zips a directory. </summary>
    /// <param name="directoryPath"> Full pathname of the source directory. </param>
    /// <param name="zipFilePath"> Full pathname of the destination zip file. </param>
    void ZipDirectory(string directoryPath, string zipFilePath);

    /// <summary>
    /// Returns the base temporary folder that reports are staged in.
    /// </summary>
    string GetTempPath();
}
}
