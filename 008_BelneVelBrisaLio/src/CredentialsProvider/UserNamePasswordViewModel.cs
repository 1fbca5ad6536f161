namespace BelneVel.BrisaLio.CredentialsProvider
{
    using System;
    using System.Security;
    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// View model of the dialog asking for the user name and password of a controller. The
    /// password is held as a <see cref="SecureString"/>, which is disposed with the view model.
    /// </summary>
    public class UserNamePasswordViewModel : NotifyPropertyChanged, IDisposable
    {
        private string targetInfo;

        private string userName;

        /// <summary>
        /// Gets or sets the text telling which target the credentials are for.
        /// </summary>
        public string TargetInfo
        {
            get => this.targetInfo;
            set
            {
                this.targetInfo = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        public string UserName
        {
            get => this.userName;
            set
            {
                this.userName = value;
                this.FirePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether the credentials are stored for later sessions once they are accepted.
        /// </summary>
        public bool Persist { get; set; }

        /// <summary>
        /// Gets or sets the password (set by the view from its password box).
        /// </summary>
        public SecureString Password { get; set; }

        public void Dispose()
        {
            this.Password?.Dispose();
            this.Password = null;
        }
    }
}
