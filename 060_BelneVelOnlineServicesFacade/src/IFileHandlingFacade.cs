using System;
using System.Collections.Generic;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.FileHandling;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface that contains methods for the file handling.
    /// </summary>
    public interface IFileHandlingFacade : IDisposable
    {
        #region Public Methods and Operators

        /// <summary>
        /// Begins the download. This method must be called only once followed by a call to EndDownload().
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <param name="targetPath">The target path.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult BeginDownload(string sourcePath, string targetPath, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Begins the download. This function must be called only once followed by a call to <see cref="EndDownloadStream"/>.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult BeginDownloadStream(string sourcePath, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Begins the upload. This method must be called only once followed by a call to EndUpload().
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult BeginUpload(string sourcePath, string destinationPath, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Begins the upload stream. This method must be called only once followed by a call to EndUploadStream().
        /// </summary>
        /// <param name="stream">The stream with the data to transfer.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">State of the async.</param>
        IAsyncResult BeginUploadStream(StreamWithProgress stream, string destinationPath, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Deletes the file at the given path.
        /// </summary>
        /// <param name="path">The file path to delete.</param>
        void DeleteFile(string path);

        /// <summary>
        /// Deletes the directory at the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        void DeleteDirectory(string path);

        /// <summary>
        /// Checks if a directory exists at the given path.
        /// </summary>
        /// <param name="path">The path to check.</param>
        /// <returns><c>true</c> in case, that the file path is found.</returns>
        bool DirectoryExists(string path);

        /// <summary>
        /// Downloads the specified source file.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <param name="targetPath">The target path.</param>
        void Download(string sourcePath, string targetPath);

        /// <summary>
        /// Downloads the specified source file.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <param name="targetPath">The target path.</param>
        void DownloadSystem(string sourcePath, string targetPath);

        /// <summary>
        /// Downloads the file as stream.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <returns>The stream with the transferred data</returns>
        StreamWithProgress DownloadStream(string sourcePath);

        /// <summary>
        /// Downloads the file as stream.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <returns>The stream with the transferred data</returns>
        StreamWithProgress DownloadSystemStream(string sourcePath);

        /// <summary>
        /// Ends the download.
        /// </summary>
        /// <param name="result">The result to check.</param>
        void EndDownload(IAsyncResult result);

        /// <summary>
        /// Ends the download.
        /// </summary>
        /// <param name="result">The result to check.</param>
        StreamWithProgress EndDownloadStream(IAsyncResult result);

        /// <summary>
        /// Ends the upload. This function must be called to end the upload that was begun by <see cref="BeginUpload"/>.
        /// </summary>
        /// <param name="result">The result.</param>
        void EndUpload(IAsyncResult result);

        /// <summary>
        /// Ends the upload stream. This method must be called to end the upload that was begun by <see cref="BeginUploadStream(StreamWithProgress, string, AsyncCallback, object)"/>.
        /// </summary>
        /// <param name="result">The result.</param>
        void EndUploadStream(IAsyncResult result);

        /// <summary>
        /// Checks if a file exists at the given path.
        /// </summary>
        /// <param name="destinationPath">The path to check.</param>
        /// <returns><c>true</c> in case, that the file path is found.</returns>
        bool FileExists(string destinationPath);

        /// <summary>
        /// Gets the directories.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>List of directory paths.</returns>
        IList<string> GetDirectories(string path);

        /// <summary>
        /// Gets the directories.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns>List of directory paths.</returns>
        IList<string> GetDirectories(string path, string searchPattern);

        /// <summary>
        /// Gets all direcories in the given path.
        /// </summary>
        /// <param name="path">The path to search.</param>
        /// <param name="recursive">If set, all subdirectories are included.</param>
        /// <returns>List of directory paths.</returns>
        IList<string> GetDirectories(string path, bool recursive);

        /// <summary>
        /// Gets the directories.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="recursive">If set, subfolders are included.</param>
        /// <returns>List of directory paths.</returns>
        IList<string> GetDirectories(string path, string searchPattern, bool recursive);

        /// <summary>
        /// Gets infos about the files in the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>List of file paths.</returns>
        IList<RemoteFileInfo> GetFileInfos(string path);

        /// <summary>
        /// Gets infos about the files in the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns>List of file paths.</returns>
        IList<RemoteFileInfo> GetFileInfos(string path, string searchPattern);

        /// <summary>
        /// Gets infos about the files in the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="recursive">If set, all files in the subfolders will be included.</param>
        /// <returns>List of file paths.</returns>
        IList<RemoteFileInfo> GetFileInfos(string path, bool recursive);

        /// <summary>
        /// Gets infos about the files in the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="recursive">If set, subfolders are also scanned for files.</param>
        /// <returns>List of file paths.</returns>
        IList<RemoteFileInfo> GetFileInfos(string path, string searchPattern, bool recursive);

        /// <summary>
        /// Gets infos about the files in the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="recursive">If set, all files in the subfolders will be included.</param>
        /// <param name="flags">Define if folders and/or files should be searched.</param>
        /// <returns>List of file paths.</returns>
        IList<RemoteFileInfo> GetFileInfos(string path, string searchPattern, bool recursive, IncludeFlags flags);

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>List of filenames.</returns>
        IList<string> GetFiles(string path);

        /// <summary>
        /// Gets all files in the given path.
        /// </summary>
        /// <param name="path">The path to search.</param>
        /// <param name="recursive">If set, all subdirectories are included.</param>
        /// <returns>The paths of the files which were found.</returns>
        IList<string> GetFiles(string path, bool recursive);

        /// <summary>
        /// Gets all files in the given path.
        /// </summary>
        /// <param name="path">The path to search.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns>The paths of the files which were found.</returns>
        IList<string> GetFiles(string path, string searchPattern);

        /// <summary>
        /// Gets all files in the given path.
        /// </summary>
        /// <param name="path">The path to search.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="recursive">If set, subfolders are also scanned for files.</param>
        /// <returns>The paths of the files which were found.</returns>
        IList<string> GetFiles(string path, string searchPattern, bool recursive);

        /// <summary>
        /// Gets the MD5 checksum.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>String representation of checksum.</returns>
        string GetMd5Checksum(string path);

        /// <summary>
        /// Gets the simple MD5 checksum.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>String representation of checksum.</returns>
        string GetSimpleMd5Checksum(string path);

        /// <summary>
        /// Moves the file path to the target path
        /// </summary>
        /// <param name="path">the path of the file that should be moved</param>
        /// <param name="targetPath">the target path that the file is moved to</param>
        void MoveFile(string path, string targetPath);

        /// <summary>
        /// Moves the directory path to the target path
        /// </summary>
        /// <param name="path">the path of the directory that should be moved</param>
        /// <param name="targetPath">the target path that the directory is moved to</param>
        void MoveDirectory(string path, string targetPath);

        /// <summary>
        /// Uploads the specified source file.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <param name="destinationPath">The destination path.</param>
        /// <param name="createDirectory">If set, the directory, where the file is stored will be created if not existing.</param>
        void Upload(string sourcePath, string destinationPath, bool createDirectory);

        /// <summary>
        /// Uploads the specified source file.
        /// </summary>
        /// <param name="sourcePath">The source path.</param>
        /// <param name="destinationPath">The destination path.</param>
        void Upload(string sourcePath, string destinationPath);

        /// <summary>
        /// Uploads the specified stream.
        /// </summary>
        /// <param name="stream">The stream with the data.</param>
        /// <param name="destinationPath">The destination path.</param>
        void UploadStream(StreamWithProgress stream, string destinationPath);

        /// <summary>
        /// Creates a directory at the given path.
        /// </summary>
        /// <param name="directoryPath">The directory path to create.</param>
        void CreateDirectory(string directoryPath);

        #endregion
    }
}
