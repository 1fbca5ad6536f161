/*
 * Declares the interfaces the extractor's classes depend on for elevation and restart, console
 * input, directories, extraction, file system access, network shares, setup and credential
 * storage.
 */
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.CoreUtil.IO;

namespace BelneVel.ProjectExtractor.Interfaces
{
    public interface IApplicationManager
    {
        bool IsElevated();
        /// <summary>
        /// PrerequisitesHandler passes true when the strong-name keys must be written from a
        /// non-elevated process, and false for a plain restart.
        /// </summary>
        ReturnCode Restart(string[] args, bool restartWithAdminRights);
    }

    public interface IConsoleWrapper
    {
        void Clear();
        string ReadLine();
        void Write(string text);
        void WriteLine(string text);
    }

    public interface IDirectoryPathProvider
    {
        string DocumentsDirectory();
        string ExecutionDirectory();
    }

    public interface IExtractor
    {
        ReturnCode ExtractProject(ProjectExtractorArguments projectExtractorArguments);
    }

    public interface IFileSystemAccessExtended : IFileSystemAccess
    {
        bool IsDirectoryAccessible(string path);
    }

    public interface INetworkAccessWrapper
    {
        /// <summary>
        /// NetworkAccessWrapper returns null when the connection fails instead of throwing, and its
        /// Disconnect accepts null.
        /// </summary>
        NetworkShare Connect(string path, string username, string password);
        void Disconnect(NetworkShare networkShare);
        bool IsMappedDrive(string path);
        bool IsNetworkDrive(string path);
    }

    public interface ISqlCeSetupManager
    {
        ReturnCode InstallSqlCe35();
        bool IsSqlCe35Installed();
    }

    public interface IStrongNameValidationManager
    {
        bool IsStrongNameValidationSet();
        void SetStrongNameRegistryKeys();
    }

    public interface IUserCredentialsManager
    {
        void StoreUserCredentials();
    }
}
