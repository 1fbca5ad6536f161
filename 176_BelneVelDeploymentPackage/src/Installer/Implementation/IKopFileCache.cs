/*
 * Gives access to a KOP file's contents: the KOP file path, all file elements, and the files under
 * a named folder, either as a list or keyed by relative path. It also gives external tool
 * execution directories and relative source paths, with the same signatures as IKopFileContainer.
 * It is disposable.
 */
using System;
using System.Collections.Generic;

using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;


namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    public interface IKopFileCache : IDisposable
    {
        string KopFilePath { get; }
        string GetExecutionDirectory(ExternalToolMetaData externalTool);
        IEnumerable<FileElementInfo> GetFileElements();
        IEnumerable<FileElementInfo> GetFilesContainingInFolder(string folderName);
        Dictionary<string, FileElementInfo> GetFilesContainingInFolderByRelativePath(string folderName);
        IEnumerable<FileElementInfo> GetKopFiles();
        string GetRelativeSourcePath(FileElementInfo file);
    }
}
