/*
 * Abstracts a place that holds files and directories addressed by path strings, so sync actions
 * can copy, move, delete and compare checksums between a source and a destination target.
 * Initialize takes a connection string, IsAvailable and CheckAvailability with the
 * AvailabilityChanged event report availability, and CreateOperatingContext supplies an
 * IOperatingContext that governs access during an operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.WorkOnline.Connections;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IConnectionTarget
    {
        event EventHandler AvailabilityChanged;
        event EventHandler ConnectionChanged;

        bool IsAvailable { get;}
        void CheckAvailability();
        void CreateDirectory(string path);
        IOperatingContext CreateOperatingContext();
        void DeleteDirectory(string path);
        void DeleteDirectory(string path, bool recursive);
        void DeleteFile(string filePath);
        bool DirectoryExists(string path);
        bool FileExists(string path);
        ConnectionDescription GetConnectionDescription();
        IList<string> GetDirectories(bool recursive);
        /// <summary>
        /// A full checksum, paired with a simple variant below, which matches the simple flag of
        /// IChecksumProvider.
        /// </summary>
        string GetFileChecksum(string path);
        string GetSimpleFileChecksum(string path);
        IList<string> GetFiles();
        IList<string> GetFiles(string directoryPath, bool recursive);
        IList<TargetInfo> GetInfos(IEnumerable<string> directoryPaths, bool recursive);
        void Initialize(string connectionString);
        void MoveDirectory(string currentPath, string newPath);
        void MoveFile(string currentPath, string newPath);
        Stream OpenRead(string filePath);
        Stream OpenWrite(string filePath);
        void Write(string filePath, Stream stream);
    }
}
