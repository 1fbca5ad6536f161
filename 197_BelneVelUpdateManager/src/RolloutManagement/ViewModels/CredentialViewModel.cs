/*
 * Wraps one credential for binding. UserName, Password and Options all read and write the same
 * CredentialOptions instance, so a change through one is seen through the others. An instance is
 * either built from an existing credential, with IsUserAdded false, or built empty as a user-added
 * entry, with IsUserAdded true.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.Core.Credentials;
using BelneVel.UpdateManager.CredentialDialog;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
     public class CredentialViewModel : NotifyPropertyChanged
    {
        private string downloadUrl;

        /// <summary>
        /// This instance is never replaced; the Options setter copies its fields into it, so
        /// references already handed out stay current.
        /// </summary>
        private readonly CredentialOptions options = new CredentialOptions();

        /// <summary>
        /// credential must not be null, because its BaseUrl is read at once.
        /// </summary>
        public CredentialViewModel(ICredential credential)
        {
            downloadUrl = credential.BaseUrl;
            options.UserName = credential.UserName;
            options.Password = credential.Password;
        }

        public CredentialViewModel()
        {
            IsUserAdded = true;
        }       

        public string DownloadUrl
        {
            get
            {
                return downloadUrl;
            }
            set
            {
                downloadUrl = value;
                FirePropertyChanged(nameof(DownloadUrl));
            }
        }

        public bool IsUserAdded { get; }

        public CredentialOptions Options
        {
            get => options;
            // A null value throws when its fields are read. Only the Options notification is
            // raised here, so bindings on UserName and Password are not refreshed by this setter.
            set
            {
                options.UserName = value.UserName;
                options.Password = value.Password;
                FirePropertyChanged(nameof(Options));
            }
        }

        public string Password
        {
            get => options.Password;
            set
            {
                options.Password = value;
                FirePropertyChanged(nameof(Password));
            }
        }

        public string UserName
        {
            get => options.UserName;
            set
            {
                options.UserName = value;
                FirePropertyChanged(nameof(UserName));
            }
        }
    }
}
