/*
 * Implements INetworkAccessWrapper. It classifies paths as network or mapped drives and connects
 * or disconnects network shares, reporting Win32 failures as log entries and a null result instead
 * of exceptions.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BelneVel.ProjectExtractor.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectExtractor.Implementation.NetworkShareManagement
{
    public class NetworkAccessWrapper : INetworkAccessWrapper
    {
        /// <summary>
        /// Connect does not log this native code, but still returns null for it.
        /// </summary>
        private const int ErrorCodeAlreadyConnected = 1219;
        private readonly ILogger logger;

        public NetworkAccessWrapper(ILogger logger)
        {
            this.logger = logger;
        }

        public bool IsNetworkDrive(string path)
        {
            DriveType drive = PathExtended.GetPathDriveType(path);
            return drive == DriveType.Network;
        }

        public bool IsMappedDrive(string path)
        {
            // Upper-cased because logical drives are reported like "C:\"; a UNC root never
            // matches, so it counts as unmapped.
            string pathRoot = Path.GetPathRoot(path).ToUpperInvariant();

            return Directory.GetLogicalDrives().Contains(pathRoot);
        }

        public CoreUtil.IO.NetworkShare Connect(string path, string username, string password)
        {
            // Trim trailing backslash since trailing backslashes
            // are not allowed while connecting:
            path = path.TrimEnd('\\');

            // The path here has no trailing backslash, because it was trimmed above.
            var networkShare = new CoreUtil.IO.NetworkShare(path, true);
            try
            {
                // The share is returned only when Connect succeeds; any Win32 failure ends in the
                // null result below.
                networkShare.Connect(username, password, true);

                return networkShare;
            }
            catch (Win32Exception exception)
            {
                if (exception.NativeErrorCode != ErrorCodeAlreadyConnected)
                {
                    logger.WriteError(
                        $"Error while connecting networkshare '{path}': Errornumber: {exception.NativeErrorCode} , Message: {exception.Message}");
                }
            }

            return null;
        }

        /// <summary>
        /// A null share is accepted and ignored, so callers may pass handles that were never
        /// connected.
        /// </summary>
        public void Disconnect(CoreUtil.IO.NetworkShare networkShare)
        {
            if (networkShare == null)
            {
                return;
            }

            try
            {
                networkShare.Disconnect(true);
            }
            catch (Win32Exception ex)
            {
                logger.WriteWarning($"Error during disconnect from '{networkShare}'. Error: {ex}");
            }
        }
    }
}
