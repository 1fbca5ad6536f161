/*
 * Opens authenticated connections to the network shares that hold the project and kop backup
 * directories, and closes them again on disposal. Connect reads the credentials and both directory
 * paths from the configuration and reduces each path to its root. It connects a root only when it
 * is a network drive that is not already a mapped logical drive. The resulting NetworkShare
 * objects are the only state Dispose later disconnects. Either call Connect after the interface
 * constructor or use the constructor taking an action, then dispose the instance once the work on
 * the shares is done.
 */
namespace BelneVel.BackupManagerService.Implementation
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using BelneVel.BackupManagerService.Configuration;
    using BelneVel.BackupManagerService.Enums;
    using BelneVel.BackupManagerService.ErrorHandling;
    using BelneVel.CoreUtil.IO;

    /// <summary>
    /// The connect network share.
    /// </summary>
    public class ConnectNetworkShare : IDisposable
    {
        #region Constants

        /// <summary>
        /// ConnectPath treats this Win32 native error code as non-fatal, as the constant's name
        /// describes; any other code becomes an exception.
        /// </summary>
        private const int ErrorCodeAlreadyConnected = 1219;

        #endregion

        #region Fields

        private readonly IBackupConfiguration backupConfiguration;

        /// <summary>
        /// Set by Dispose so that Disconnect runs at most once, whether it is reached from Dispose
        /// or from the finalizer.
        /// </summary>
        private bool disposed;

        private NetworkShare kopNetworkShare;

        private NetworkShare projectNetworkShare;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectNetworkShare"/> class.
        /// </summary>
        /// <param name="backupConfiguration">
        /// The backup configuration.
        /// </param>
        /// <param name="action">
        /// The action.
        /// </param>
        public ConnectNetworkShare(BackupConfiguration backupConfiguration, string action)
            : this(backupConfiguration)
        {
            // Connects immediately, so an exception from Connect escapes the constructor and no
            // instance is returned to dispose.
            this.Connect(action);
        }

        public ConnectNetworkShare(IBackupConfiguration backupConfiguration)
        {
            this.backupConfiguration = backupConfiguration;
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        ///     <see cref="ConnectNetworkShare"/> is reclaimed by garbage collection.
        /// </summary>
        ~ConnectNetworkShare()
        {
            // The finalizer goes through Dispose, so shares still connected when the object is
            // collected are disconnected there.
            this.Dispose();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the last error.
        /// </summary>
        public int LastError { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The connect.
        /// </summary>
        /// <param name="action">
        /// The action.
        /// </param>
        public void Connect(string action)
        {
            // Without both a username and a password no connection is attempted and both share
            // fields are cleared, so Dispose disconnects nothing and access relies on the
            // process's own rights.
            if (string.IsNullOrEmpty(this.backupConfiguration.Username) || string.IsNullOrEmpty(this.backupConfiguration.Password))
            {
                LogHelper.WriteInfo("No username and password available. Check access to networkshare without credentials");
                this.projectNetworkShare = null;
                this.kopNetworkShare = null;
                return;
            }

            var username = this.ComputeValidUsername(this.backupConfiguration.Username);

            // Only the three action strings below add an action flag; any other value, including
            // null, leaves Context.None, and only the path flag is added later. This context is
            // used only by MessageHelper.Convert to pick the error when a connection fails.
            Context backupManagerLogLevel = Context.None;

            if (action == "Backup")
            {
                backupManagerLogLevel |= Context.ActionBackup;
            }
            else if (action == "Restore")
            {
                backupManagerLogLevel |= Context.ActionRestore;
            }
            else if (action == "RestoreRdc")
            {
                backupManagerLogLevel |= Context.ActionRestoreRdc;
            }

            // Only the root of each directory is connected, for example "\\host\share\sub" yields
            // "\\host\share".
            var projectShare = Path.GetPathRoot(this.backupConfiguration.ProjectBackupDirectoryPath);
            var kopShare = Path.GetPathRoot(this.backupConfiguration.KopBackupDirectoryPath);

            LogHelper.WriteInfo(
                "Connect to Networkshare projectpath: '{0}' and kopPath: '{1}'",
                projectShare,
                kopShare);
            this.projectNetworkShare = this.ConnectPath(
                projectShare,
                username,
                this.backupConfiguration.Password,
                backupManagerLogLevel | Context.PathProject);

            // When both directories share a root, only one connection is made and kopNetworkShare
            // is left unchanged, so the same share is not connected or disconnected twice. The
            // comparison is a case-sensitive string inequality.
            if (kopShare != projectShare)
            {
                this.kopNetworkShare = this.ConnectPath(
                    kopShare,
                    username,
                    this.backupConfiguration.Password,
                    backupManagerLogLevel | Context.PathKop);
            }
        }

        private string ComputeValidUsername(string username)
        {
            string usernameReturn = username;
            var split = usernameReturn.Contains("@");
            if (split)
            {
                var usernameArray = usernameReturn.Split('@');
                if (usernameArray.Length != 2)
                {
                    throw new ArgumentException("The username is not in the right format!.");
                }

                usernameReturn = $@"{usernameArray[1]}\{usernameArray[0]}";
            }

            return usernameReturn;
        }

        /// <summary>
        /// The connect path.
        /// </summary>
        /// <param name="share">
        /// The share.
        /// </param>
        /// <param name="username">
        /// The username.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <returns>
        /// The <see cref="NetworkShare"/>.
        /// </returns>
        private NetworkShare ConnectPath(string share, string username, string password, Context context)
        {
            // A share is connected only if its drive type is network and its root is not among the
            // logical drives. A local path or an already mapped drive letter returns null, so
            // nothing is disconnected for it later.
            var isNet = share.GetPathDriveType() == DriveType.Network;
            var isMapped = Directory.GetLogicalDrives().Contains(Path.GetPathRoot(share));

            if (isNet && !isMapped)
            {
                var networkShare = new NetworkShare(share, true);

                try
                {
                    // The configured password may be stored encrypted. It is decrypted only for
                    // this call, and the configuration value is left as it was.
                    if (PasswordSecurity.IsEncrypted(password))
                    {
                        password = PasswordSecurity.Decrypt(password);
                    }

                    networkShare.Connect(username, password, true);
                    return networkShare;
                }
                catch (Win32Exception e)
                {
                    // LastError is recorded for every failure, including the already-connected
                    // case. That case is swallowed and the method returns null, so this instance
                    // never disconnects a connection it did not create.
                    this.LastError = e.NativeErrorCode;
                    var msgError = MessageHelper.Convert(e, context);

                    if (e.NativeErrorCode != ErrorCodeAlreadyConnected)
                    {
                        LogHelper.WriteError(
                            "Error while connecting networkshare: Errornumber: {0} , Message: {1}",
                            e.NativeErrorCode,
                            e.Message);
                        // Any other code becomes a BackupInvalidConfigurationException whose error
                        // comes from MessageHelper.Convert for the given context and whose single
                        // argument is the share.
                        throw new BackupInvalidConfigurationException(msgError, e, share);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.Disconnect();
            }

            // The instance is marked disposed and finalization is suppressed even on a repeated
            // call; Disconnect's errors are caught, so these lines are always reached.
            this.disposed = true;
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The disconnect.
        /// </summary>
        private void Disconnect()
        {
            // Each share is disconnected on its own. A Win32Exception on the project share is
            // logged and stored in LastError, and the kop share is still disconnected afterwards,
            // so LastError holds the last failure.
            if (this.projectNetworkShare != null)
            {
                try
                {
                    this.projectNetworkShare.Disconnect(true);
                }
                catch (Win32Exception e)
                {
                    LogHelper.WriteWarning(
                        "Error during disconnect from {0}. Error: {1}",
                        this.projectNetworkShare.ShareName,
                        e);
                    this.LastError = e.NativeErrorCode;
                }
            }

            if (this.kopNetworkShare != null)
            {
                try
                {
                    this.kopNetworkShare.Disconnect(true);
                }
                catch (Win32Exception e)
                {
                    LogHelper.WriteWarning(
                        "Error during disconnect from {0}. Error: {1}",
                        this.kopNetworkShare.ShareName,
                        e);
                    this.LastError = e.NativeErrorCode;
                }
            }
        }
        #endregion
    }
}
