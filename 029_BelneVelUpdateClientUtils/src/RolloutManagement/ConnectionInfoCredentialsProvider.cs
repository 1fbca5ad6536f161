namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    using System;
    using System.ComponentModel;
    using JetBrains.Annotations;
    using Update.Client;

    /// <summary>
    /// Provides a credentials provider that obtains credentials from a connection info instance.
    /// </summary>
    public class ConnectionInfoCredentialsProvider : ICredentialsProvider
    {
        #region Fields

        /// <summary>
        /// The connection information, if assigned.
        /// </summary>
        private readonly TargetConnectionInfo connectionInfo;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionInfoCredentialsProvider"/> class.
        /// </summary>
        /// <param name="connectionInfo">
        /// The connection information.
        /// </param>
        public ConnectionInfoCredentialsProvider([NotNull] TargetConnectionInfo connectionInfo)
        {
            // The provider holds no credentials of its own; both properties read and write
            // straight through to this instance.
            this.connectionInfo = connectionInfo ?? throw new ArgumentNullException(nameof(connectionInfo));
            // Credential changes made directly on the connection info, not through this provider,
            // still raise Changed through this handler.
            this.connectionInfo.PropertyChanged += OnConnectionInfoPropertyChanged;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ConnectionInfoCredentialsProvider" /> class.
        /// </summary>
        ~ConnectionInfoCredentialsProvider()
        {
            connectionInfo.PropertyChanged -= OnConnectionInfoPropertyChanged;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the credentials have definitely changed.
        /// </summary>
        public event EventHandler Changed;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the password.
        /// </summary>
        public string Password
        {
            get
            {
                return connectionInfo.Password;
            }

            set
            {
                // Ordinal comparison; assigning the current value raises no event.
                if (string.Equals(connectionInfo.Password, value))
                {
                    return;
                }

                connectionInfo.Password = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets and sets the username.
        /// </summary>
        public string Username
        {
            get
            {
                return connectionInfo.Username;
            }

            set
            {
                // Ordinal comparison; assigning the current username raises no event.
                if (string.Equals(connectionInfo.Username, value))
                {
                    return;
                }

                connectionInfo.Username = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when a connection info property has changed. Raises changed events as required.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="args">
        /// The event arguments.
        /// </param>
        private void OnConnectionInfoPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only the two credential properties count; changes to any other connection info
            // property are ignored.
            if (string.Equals(args.PropertyName, nameof(TargetConnectionInfo.Username)) ||
                string.Equals(args.PropertyName, nameof(TargetConnectionInfo.Password)))
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
