/*
 * Defines the exceptions the backup manager raises. A BackupException carries a BackupManagerError
 * code, whose name becomes the message text, plus string arguments for that code. The subclasses
 * add no state and only forward to the base constructors, so callers can catch by category (online
 * service, activation, configuration, permission, security, IO) while reading the same code and
 * arguments.
 */
namespace BelneVel.BackupManagerService.ErrorHandling
{
    using System;
    using System.Runtime.Serialization;

    using BelneVel.BackupManagerService.Enums;

    /// <summary>
    /// The backup exception.
    /// </summary>
    public class BackupException : Exception
    {
        /// <summary>
        /// The message becomes the enum member's name, for example the text of
        /// BackupManagerError.RestoreFailed, and the code and arguments are stored through
        /// Initialize.
        /// </summary>
        public BackupException(BackupManagerError backupManagerError, params string[] args)
            : base(backupManagerError.ToString())
        {
            this.Initialize(backupManagerError, args);
        }

        public BackupException(BackupManagerError backupManagerError, Exception innerException, params string[] args)
            : base(backupManagerError.ToString(), innerException)
        {
            this.Initialize(backupManagerError, args);
        }

        /// <summary>
        /// These two message-only constructors skip Initialize, so BackupManagerError keeps the
        /// enum's default value and MessageArguments stays null.
        /// </summary>
        internal BackupException(string message)
            : base(message)
        {
        }

        internal BackupException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor restores only the base Exception data; BackupManagerError and
        /// MessageArguments are not read from info and keep their defaults.
        /// </summary>
        protected BackupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public BackupManagerError BackupManagerError { get; private set; }

        /// <summary>
        /// Filled only through Initialize, in the order the caller passed the arguments.
        /// </summary>
        public string[] MessageArguments { get; private set; }

        private void Initialize(BackupManagerError backupManagerError, params string[] args)
        {
            this.BackupManagerError = backupManagerError;
            // Passing an explicit null for the params array gives a null args; it is replaced by
            // an empty array, so MessageArguments is never null after an error-code constructor.
            this.MessageArguments = args ?? new string[] { };
        }
    }

    /// <summary>
    /// Thrown by RestoreWorkingProject for failures reported by the online service layer as an
    /// OnlineServiceFaultException.
    /// </summary>
    public class BackupOnlineServiceException : BackupException
    {
        public BackupOnlineServiceException(BackupManagerError backupManagerError, params string[] args)
            : base(backupManagerError, args)
        {
        }

        public BackupOnlineServiceException(BackupManagerError backupManagerError, Exception innerException, params string[] args)
            : base(backupManagerError, innerException, args)
        {
        }
    }

    /// <summary>
    /// Thrown when a restored project cannot be activated on the controller, including when options
    /// are missing.
    /// </summary>
    public class BackupActivationException : BackupException
    {
        public BackupActivationException(BackupManagerError backupManagerError, params string[] args)
            : base(backupManagerError, args)
        {
        }

        public BackupActivationException(BackupManagerError backupManagerError, Exception innerException, params string[] args)
            : base(backupManagerError, innerException, args)
        {
        }
    }

    /// <summary>
    /// Thrown for unusable configuration, such as a project file that cannot be found or a network
    /// share that fails to connect.
    /// </summary>
    public class BackupInvalidConfigurationException : BackupException
    {
        public BackupInvalidConfigurationException(BackupManagerError backupManagerError, params string[] args)
            : base(backupManagerError, args)
        {
        }

        public BackupInvalidConfigurationException(BackupManagerError backupManagerError, Exception innerException, params string[] args)
            : base(backupManagerError, innerException, args)
        {
        }
    }

    public class BackupPermissionException : BackupException
    {
        public BackupPermissionException(BackupManagerError backupManagerError, params string[] args)
            : base(backupManagerError, args)
        {
        }

        public BackupPermissionException(BackupManagerError backupManagerError, Exception innerException, params string[] args)
            : base(backupManagerError, innerException, args)
        {
        }
    }

    public class BackupSecurityException : BackupException
    {
        public BackupSecurityException(BackupManagerError backupManagerError, params string[] args)
            : base(backupManagerError, args)
        {
        }

        public BackupSecurityException(BackupManagerError backupManagerError, Exception innerException, params string[] args)
            : base(backupManagerError, innerException, args)
        {
        }
    }

    public class BackupIOException : BackupException
    {
        public BackupIOException(BackupManagerError backupManagerError, params string[] args)
            : base(backupManagerError, args)
        {
        }

        public BackupIOException(BackupManagerError backupManagerError, Exception innerException, params string[] args)
            : base(backupManagerError, innerException, args)
        {
        }
    }
}
