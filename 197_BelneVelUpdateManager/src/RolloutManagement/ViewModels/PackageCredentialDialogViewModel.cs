/*
 * View model of the package credential dialog. It wraps each credential, tracks which of them are
 * selected, and offers UserName and Password properties. Each of these returns the value shared by
 * every selected credential and, when set, writes it to all of them. A change in the selection
 * raises notifications for both properties and for HasSelectedCredentialViewModels. A password
 * change flips Toggle to prompt revalidation. The header shows a bundle name taken from the
 * rollout's instruction file path. The command raises CloseRequest, and the dialog handles that
 * event to close itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core.Credentials;
using BelneVel.UpdateManager.BundleManagement;
using BelneVel.UpdateManager.BundleManagement.Model;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    internal class PackageCredentialDialogViewModel : NotifyPropertyChanged
    {
        private readonly string bundleName;
        /// <summary>
        /// Created on first access to SetPackageCredentialsCommand and reused after that.
        /// </summary>
        private ICommand setPackageCredentialsCommand;
        private bool toggle;
        /// <summary>
        /// Built on first access to InvalidChars and cached from then on.
        /// </summary>
        private HashSet<char> invalidChars;

        public event EventHandler CloseRequest;

        public PackageCredentialDialogViewModel([NotNull] ICollection<ICredential> credentials, [NotNull] IRollout rollout)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            if (rollout == null)
            {
                throw new ArgumentNullException(nameof(rollout));
            }
            
            CredentialViewModels = new ObservableCollection<CredentialViewModel>();
            foreach (var credential in credentials)
            {
                CredentialViewModels.Add(new CredentialViewModel(credential));
            }

            SelectedCredentialViewModels = new ObservableCollection<CredentialViewModel>();
            // Without this handler, bindings on UserName and Password would not update when the
            // selection changes.
            SelectedCredentialViewModels.CollectionChanged += SelectedCredentialViewModelsChanged;
            // Example: "C:\jobs\Pkg" followed by the scatter-job extension has its last backslash
            // at index 7. Remove(0, 8) leaves "Pkg" plus the extension, and Replace then removes
            // every occurrence of the extension. With no backslash, the index is -1 and nothing is
            // removed. A null InstructionFile throws.
            var fileNameIndex = rollout.InstructionFile.LastIndexOf('\\');
            bundleName = rollout.InstructionFile.Remove(0, fileNameIndex + 1);
            bundleName = bundleName.Replace(BundleFileExtension.ScatterJobExtension, string.Empty);
            // Distinct leaves one copy of each user name. Only the empty string is dropped, so a
            // single null name can remain in the list.
            UserNames =
                    new List<string>(
                        CredentialViewModels.Select(x => x.Options.UserName)
                            .Distinct());
            if (UserNames.Contains(string.Empty))
            {
                UserNames.Remove(string.Empty);
            }
        }

        [ExcludeFromCodeCoverage]
        public ObservableCollection<CredentialViewModel> CredentialViewModels { get; }

        [ExcludeFromCodeCoverage]
        public bool HasSelectedCredentialViewModels
            => SelectedCredentialViewModels.Any();

        /// <summary>
        /// bundleName fills the placeholder in the localized header format string.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public string Header => string.Format(Resources.PackageCredentialDialog_Header, bundleName);

        [ExcludeFromCodeCoverage]
        public string Password
        {
            get
            {
                // Returns the empty string when nothing is selected, when the selected passwords
                // differ, or when the shared password is null. For example, selected passwords "a"
                // and "b" give "".
                var password = SelectedCredentialViewModels.FirstOrDefault()?.Options.Password;
                if (!SelectedCredentialViewModels.All(x => x.Password == password) || password == null)
                {
                    return string.Empty;
                }                   

                return password;
            }
            set
            {
                // Null and unchanged values are ignored. Because a mixed selection reads as "",
                // setting "" on it does nothing and does not clear the passwords.
                if (value == null || Password == value)
                {
                    return;
                }

                SelectedCredentialViewModels.ForEach(x => x.Password = value);
                FirePropertyChanged(nameof(Password));
                InvalidateValidation();
            }
        }

        [ExcludeFromCodeCoverage]
        public ObservableCollection<CredentialViewModel> SelectedCredentialViewModels { get; }

        /// <summary>
        /// No CanExecute predicate is given, so the command can always execute.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ICommand SetPackageCredentialsCommand =>
            setPackageCredentialsCommand ?? (setPackageCredentialsCommand = new RelayCommand(o =>
            {
                CloseRequest?.Invoke(this, EventArgs.Empty);
            }));

        /// <summary>
        /// Its only writer here is InvalidateValidation, which flips it; bindings that depend on it
        /// are re-evaluated on each change.
        /// </summary>
        [ExcludeFromCodeCoverage]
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


        [ExcludeFromCodeCoverage]
        public string UserName
        {
            get
            {
                // Unlike Password, this returns null rather than "" when nothing is selected,
                // because FirstOrDefault gives null and All over an empty collection is true.
                var userName = SelectedCredentialViewModels.FirstOrDefault()?.Options.UserName;
                if (!SelectedCredentialViewModels.All(x => x.UserName == userName))
                {
                    return "";
                }

                return userName;
            }
            set
            {
                // Null and unchanged values are ignored. Unlike Password, setting a user name does
                // not trigger revalidation.
                if (value == null || UserName == value)
                {
                    return;
                }

                SelectedCredentialViewModels.ForEach(x => x.UserName = value);
                FirePropertyChanged(nameof(UserName));
            }
        }

        
        /// <summary>
        /// A plain list that raises no change notifications; the dialog refreshes its ComboBox
        /// itself after adding to it.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public IList <string> UserNames { get; }

        [ExcludeFromCodeCoverage]
        internal HashSet<char> InvalidChars
        {
            get
            {
                if (invalidChars == null)
                {
                    // The union of invalid path and invalid file-name characters, each character
                    // appearing once.
                    IEnumerable<char> invalidCharacters = Path.GetInvalidPathChars().Select(c => c).Union(Path.GetInvalidFileNameChars().Select(c => c));
                    invalidChars = new HashSet<char>(invalidCharacters);
                }

                return invalidChars;
            }
        }

        [ExcludeFromCodeCoverage]
        private void InvalidateValidation()
        {
            Toggle = !Toggle;
        }

        /// <summary>
        /// Any add, remove or reset in the selection refreshes the three properties derived from
        /// it.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void SelectedCredentialViewModelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FirePropertyChanged(nameof(UserName));
            FirePropertyChanged(nameof(Password));
            FirePropertyChanged(nameof(HasSelectedCredentialViewModels));
        }
    }
}
