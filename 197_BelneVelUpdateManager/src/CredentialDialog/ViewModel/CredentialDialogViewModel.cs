using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Controls.DialogBase;
using BelneVel.UpdateManager.CredentialDialog.ViewModel;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.CredentialDialog.ViewModel
{
    /// <summary>
    /// ViewModel for the Credential-<see cref="DialogBase"/>
    /// </summary>
    internal class CredentialDialogViewModel : NotifyPropertyChanged
    {
        private HashSet<char> invalidChars;

        private System.Windows.Input.ICommand setCredentialsCommand;
        private bool toggle;
        private readonly CredentialOptions options = new CredentialOptions();

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialDialogViewModel"/> class.
        /// </summary>
        /// <param name="proposedUsers">The proposed user names.</param>
        /// <param name="selectedUsers">The selected user names.</param>
        /// <exception cref="System.ArgumentNullException">
        /// proposedUsers
        /// or
        /// selectedUsers
        /// </exception>
        public CredentialDialogViewModel([NotNull] ICollection<string> proposedUsers, [NotNull] ICollection<string> selectedUsers)
        {
            if (proposedUsers == null)
            {
                throw new ArgumentNullException(nameof(proposedUsers));
            }
            if (selectedUsers == null)
            {
                throw new ArgumentNullException(nameof(selectedUsers));
            }
            UserNames = new ObservableCollection<string>(proposedUsers);
            // Drops one empty entry so a blank proposal never shows as a choice; Remove takes out
            // only the first match.
            if (UserNames.Contains(string.Empty))
            {
                UserNames.Remove(string.Empty);
            }
            // With exactly one selected user, the name is kept only if it is also proposed;
            // otherwise FirstOrDefault yields null. With zero or several selected, the name starts
            // empty.
            UserName = selectedUsers.Count == 1
                ? UserNames.FirstOrDefault(t => t == selectedUsers.First()) // means selected user has to be on UP
                : string.Empty; // empty if no or more than one user is selected
        }

        /// <summary>
        /// Event to close the credential-<see cref="DialogBase"/>
        /// </summary>
        public event EventHandler CloseRequest;

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get
            {
                return options.Password;
            }
            set
            {
                // Skipping equal values avoids raising change events and flipping Toggle when
                // nothing changed.
                if (value == options.Password)
                    return;

                options.Password = value;
                FirePropertyChanged(() => Password);

                // Flipping Toggle raises a change notification that bound validation can watch to
                // re-run after a password edit.
                InvalidateValidation();
            }
        }

        /// <summary>
        /// Sets the password and user name.
        /// </summary>
        public System.Windows.Input.ICommand SetCredentialsCommand
        {
            get
            {
                // Created once and cached, so bindings always see the same command instance.
                return setCredentialsCommand
                       ?? (setCredentialsCommand = new RelayCommand(
                               o => 
                               {
                                   CloseRequest?.Invoke(this, EventArgs.Empty);
                               }, 
                               o => CanSetCredentials()));
            }
        }

        internal HashSet<char> InvalidChars
        {
            get
            {
                // Built lazily on first validation and reused; the union removes characters
                // present in both path and file name sets.
                if (invalidChars == null)
                {
                    var charsForUserNames = System.IO.Path.GetInvalidPathChars().Select(c => c)
                                              .Union(System.IO.Path.GetInvalidFileNameChars().Select(c => c));
                    invalidChars = new HashSet<char>(charsForUserNames);
                }
                return invalidChars;
            }
        }
        public bool Toggle
        {
            get { return toggle; }
            set
            {
                if (toggle == value)
                {
                    return;
                }

                toggle = value;
                FirePropertyChanged(() => Toggle);
            }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName
        {
            get
            {
                return options.UserName;
            }
            set
            {
                if (options.UserName == value)
                    return;

                options.UserName = value;
                FirePropertyChanged(() => UserName);
            }
        }

        /// <summary>
        /// Gets the user names.
        /// </summary>
        /// <value>
        /// The user names.
        /// </value>
        public IList<string> UserNames
        {
            get;
        }

        /// <summary>
        /// Checks the username.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// Error message in case of validation error otherwise null.
        /// </returns>
        public string ValidateName(string value)
        {
            // Null, empty or whitespace input returns an empty string, not null, so callers can
            // tell "nothing entered" from "valid" (null).
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;                
            }

            // Reports only the first disallowed character found, formatted into the localized
            // message.
            foreach (var @char in value)
            {
                if (InvalidChars.Contains(@char))
                {
                    return string.Format(CredentialDialogResources.UpdateManager_CredentialDialog_InvalidNameCharacterValidation, @char);
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether this instance [can set credentials] the specified username.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can set credentials] the specified username; otherwise, <c>false</c>.
        /// </returns>
        private bool CanSetCredentials()
        {
            // Whitespace-only names count as empty and keep the command disabled.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The value of Toggle means nothing; only the change matters.
        /// </summary>
        private void InvalidateValidation()
        {
            Toggle = !Toggle;
        }
    }
}
