/*
 * Opens credentialed connections to the network shares that hold the source project and the target
 * folder, and closes them again on disposal. Connect acts only on paths that lie on a network
 * drive without a mapped drive letter. It uses the command-line credentials when both are given
 * and otherwise the stored, encrypted ones, and keeps the resulting share handles in fields.
 * Dispose, or the finalizer, disconnects both handles once.
 */
using System;
using BelneVel.ProjectExtractor.Contracts;
using BelneVel.ProjectExtractor.Interfaces;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectExtractor.Implementation.NetworkShareManagement
{
    public class ConnectNetworkShare : IDisposable
    {
        private readonly ILogger logger;
        private readonly INetworkAccessWrapper networkAccessWrapper;
        private bool disposed;
        /// <summary>
        /// These stay null when no connection was made or the wrapper returned null; the wrapper's
        /// Disconnect returns at once for null.
        /// </summary>
        private CoreUtil.IO.NetworkShare sourceDirectoryShare;
        private CoreUtil.IO.NetworkShare targetDirectoryShare;

        public ConnectNetworkShare(ILogger logger, INetworkAccessWrapper networkAccessWrapper)
        {
            this.logger = logger;
            this.networkAccessWrapper = networkAccessWrapper;
        }

        /// <summary>
        /// The finalizer runs Dispose, so shares are disconnected even when the caller never
        /// disposes.
        /// </summary>
        ~ConnectNetworkShare()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (!disposed)
            {
                networkAccessWrapper.Disconnect(sourceDirectoryShare);
                networkAccessWrapper.Disconnect(targetDirectoryShare);
            }

            disposed = true;
            // The disposed flag makes later calls skip the disconnects, and suppressing
            // finalization stops the finalizer from running Dispose again.
            GC.SuppressFinalize(this);
        }

        public void Connect(ProjectExtractorArguments projectExtractorArguments, NetworkShareAccessData accessData)
        {
            // The connection is made to the folder that holds the project file, not to the file
            // itself.
            string sourceDir = System.IO.Path.GetDirectoryName(projectExtractorArguments.SourceProjectPath);
            string targetDirectory = projectExtractorArguments.TargetDirectory;

            bool nonMappedSource = ShouldConnect(sourceDir);
            bool nonMappedTarget = ShouldConnect(targetDirectory);

            // This also returns when the target is empty and the source is local or mapped; in
            // that case no credentials are read.
            if (!nonMappedSource && !nonMappedTarget)
            {
                return;
            }

            string username;
            string password;

            if (!string.IsNullOrEmpty(projectExtractorArguments.Username) &&
                    !string.IsNullOrEmpty(projectExtractorArguments.Password))
            {
                username = projectExtractorArguments.Username;
                password = projectExtractorArguments.Password;
            }
            else
            {
                username = accessData?.Username;
                // Decrypt returns an empty string for null or empty input, so missing stored data
                // leads to the no-credentials branch below.
                password = PasswordSecurity.Decrypt(accessData?.EncryptedPassword);
            }

            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                logger.WriteInfo("No username and password available. Trying to access network share without credentials");
                return;
            }

            // Any @ form is rewritten before connecting; an invalid form throws here, before any
            // share is connected.
            var validUsername = ComputeValidUsername(username);

            if (nonMappedSource)
            {
                sourceDirectoryShare = networkAccessWrapper.Connect(sourceDir, validUsername, password);
            }

            // When the target equals the source folder, the connection made above already covers
            // it.
            if (nonMappedTarget && targetDirectory != sourceDir)
            {
                targetDirectoryShare = networkAccessWrapper.Connect(targetDirectory, validUsername, password);
            }
        }

        /// <summary>
        /// Turns name@domain into domain\name; a name without @ is returned unchanged, and a name
        /// with two or more @ signs throws ArgumentException.
        /// </summary>
        private string ComputeValidUsername(string username)
        {
            string validUsername = username;
            if (validUsername.Contains("@"))
            {
                string[] splitted = validUsername.Split('@');
                if (splitted.Length != 2)
                {
                    throw new ArgumentException("The username is not in the right format!.");
                }

                validUsername = string.Format("{1}\\{0}", splitted[0], splitted[1]);
            }

            return validUsername;
        }

        /// <summary>
        /// Returns true only for a network path whose root is not one of the logical drives, such
        /// as a UNC path rather than a mapped drive letter.
        /// </summary>
        private bool ShouldConnect(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            bool isNetworkDrive = networkAccessWrapper.IsNetworkDrive(path);
            bool isMappedDrive = networkAccessWrapper.IsMappedDrive(path);

            if (isNetworkDrive && !isMappedDrive)
            {
                return true;
            }

            return false;
        }
    }
}
