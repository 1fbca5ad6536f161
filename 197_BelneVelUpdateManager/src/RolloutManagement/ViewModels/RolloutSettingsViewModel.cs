/*
 * Backs a rollout settings dialog: it takes a rollout's name and optional existing settings, lets
 * the user pick or import a bundle, and writes the edited values back through ToRolloutSettings.
 * Each validator the UI calls records its outcome in a private flag. ApplyCommand is enabled only
 * when all four flags are true and a bundle is selected, and running it just raises CloseRequest.
 * Parallelism limits come from app settings, and changes to credentials or password flip Toggle to
 * raise a change notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core.Credentials;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.Persistence.Data;
using BelneVel.UpdateManager.Properties;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Manipulation and validation of rollout settings.
    /// </summary>
    public partial class RolloutSettingsViewModel : NotifyPropertyChanged 
    {
        /// <summary>
        /// Names already taken by other rollouts, loaded once in the constructor from the rollout
        /// manager.
        /// </summary>
        private readonly HashSet<string> existingRollouts;
        private readonly IImportDistributionDialog importDialog;  
        /// <summary>
        /// Inclusive bounds for ValidateMaximumDegreeOfParallelism, read from app settings in the
        /// constructor and fixed afterwards.
        /// </summary>
        protected readonly int lowerParallelismLimit;
        protected readonly int upperParallelismLimit;

        protected EditMode editMode;
        private ICommand importBundleCommand;
        private bool includeCredentials;
        protected int? maximumDegreeOfParallelism;
        /// <summary>
        /// These validity flags start false and change only inside the Validate methods, so Apply
        /// stays disabled until each validator has run and passed.
        /// </summary>
        private bool maximumDegreeOfparallelismIsValid;
        private string name;
        private bool nameIsValid;
        private string password;
        private string passwordConfirmation;
        private bool passwordConfirmationIsValid;
        private bool passwordIsValid;
        protected BundleInfo selectedBundle;
        protected PackageProvisionMethod? selectedProvisioningMethod;
        /// <summary>
        /// Existing settings passed in, or null; ToRolloutSettings writes into this same instance,
        /// creating one only when it is null.
        /// </summary>
        private RolloutSettings settings;
        private bool toggle;

        /// <summary>
        /// Chains to the main constructor with no instruction file, so the first available bundle,
        /// if any, becomes the selection.
        /// </summary>
        public RolloutSettingsViewModel(
            string name,
            RolloutSettings settings,
            EditMode editMode,
            [NotNull] IUpdateManagerPersistence managerPersistence,
            [NotNull] IRolloutManager rolloutManager,
            [NotNull] IImportDistributionDialog importBundle
            ) : this(name, null, settings, editMode, managerPersistence, rolloutManager, importBundle)
        {
        }
        
        private readonly FileNameValidator fileNameValidator = new FileNameValidator();
        
        [SonarSuppression("S1309", "S1067")]
        public RolloutSettingsViewModel(
            string name,
            string instructionFile,
            RolloutSettings settings,
            EditMode editMode,
            [NotNull] IUpdateManagerPersistence persistence,
            [NotNull] IRolloutManager rolloutManager,
            [NotNull] IImportDistributionDialog importDialog)
        {
            // Null checks run in order and report only the first null argument.
            var nullCheck = CheckNullsInCtor(persistence, rolloutManager, importDialog);
            if (nullCheck != null) throw nullCheck;

            // Name is assigned before the bundle is chosen, so SelectedBundle copies the bundle
            // name in only when no usable name was given.
            Name = name;
            EditMode = editMode;
            this.settings = settings;
            this.importDialog = importDialog;
            
            if (settings != null)
            {
                Password = settings.Password;
                PasswordConfirmation = settings.Password;
                SelectedProvisioningMethod = settings.PackageProvisioningMethod;
                MaximumDegreeOfParallelism = settings.MaximumDegreeOfParallelism;
                // The credentials are copied into a new list, so edits here do not touch the
                // settings' own list until ToRolloutSettings assigns it.
                DownloadCredentials = new List<ICredential>(settings.DownloadCredentials ?? Enumerable.Empty<ICredential>());
            }
            else
            {
                DownloadCredentials = new List<ICredential>();
            }
            
            existingRollouts = new HashSet<string>(rolloutManager.GetRolloutNames());
            // AvailableBundles has to be filled before GetSelectedBundle runs, because that method
            // searches it.
            AvailableBundles = new ObservableCollection<BundleInfo>(persistence.GetBundleInfos());
            SelectedBundle = GetSelectedBundle(instructionFile);
            // A missing or non-integer app setting falls back to the defaults, giving a range of 0
            // to 50.
            lowerParallelismLimit = GetConfigurationValue("MinRolloutParallelism") ?? 0;
            upperParallelismLimit = GetConfigurationValue("MaxRolloutParallelism") ?? 50;
            if (!CanEditName && Name != null)
            {
                // When the name cannot be edited, the rollout's own lowercased name is removed
                // from the set of taken names.
                existingRollouts.Remove(Name.ToLowerInvariant());
            }
            
            InvalidateValidation();
            
            ApplyCommand = new RelayCommand(
                o =>
                {
                    CloseRequest?.Invoke(this, EventArgs.Empty);
                }, 
                o =>
                    nameIsValid && passwordIsValid && passwordConfirmationIsValid && maximumDegreeOfparallelismIsValid && SelectedBundle != null);
        }


        public event EventHandler CloseRequest;
        
        public ICommand ApplyCommand { get; }

        public ObservableCollection<BundleInfo> AvailableBundles { get; set; }

        public bool CanEditInstructionSet => EditMode == EditMode.Create;

        /// <summary>
        /// An explicitly set value takes precedence; otherwise the name is editable in every mode
        /// except Edit.
        /// </summary>
        public bool CanEditName { get => canEditName ?? EditMode != EditMode.Edit; protected set => canEditName = value; }

        public IList<ICredential> DownloadCredentials { get; set; }

        public virtual EditMode EditMode
        {
            get => editMode;
            set
            {
                // Setting the same mode again returns early, so SetEditableRules and the
                // notification run only on a real change.
                if (value == editMode)
                {
                    return;
                }
                
                editMode = value;
                SetEditableRules();
                FirePropertyChanged(nameof(EditMode));
            }
        }

        public ICommand ImportBundleCommand
        {
            get
            {
                // Created lazily on first access and then reused; it can execute only in Create
                // mode.
                return importBundleCommand ?? (importBundleCommand = new RelayCommand(
                    x => ImportBundle(),
                    o => CanEditInstructionSet));
            }
        }

        public bool IncludeCredentials
        {
            get => includeCredentials;
            set
            {
                if (value == includeCredentials)
                {
                    return;
                }
                
                includeCredentials = value;
                FirePropertyChanged(() => IncludeCredentials);
                // The credential switch affects both password validators, so a Toggle change
                // notification is raised.
                InvalidateValidation();
            }
        }

        /// <summary>
        /// Setting this does not set the validity flag; ValidateMaximumDegreeOfParallelism handles
        /// that separately for the raw input.
        /// </summary>
        public virtual int? MaximumDegreeOfParallelism
        {
            get => maximumDegreeOfParallelism;
            set
            {
                if (value == maximumDegreeOfParallelism)
                {
                    return;
                }
                
                maximumDegreeOfParallelism = value;
                FirePropertyChanged(() => MaximumDegreeOfParallelism);
            }
        }

        public string Name
        {
            get => name;
            set
            {
                // The comparison ignores case, so changing "Foo" to "foo" is ignored: the stored
                // casing stays "Foo" and no notification is raised.
                if (string.Equals(name, value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                
                name = value;
                FirePropertyChanged(() => Name);
            }
        }

        public IEnumerable<PackageProvisionMethod> PackageProvisioningMethods
        {
            get
            {
                // A new sequence is produced on every enumeration, always these four values in
                // this order.
                yield return PackageProvisionMethod.Upload;
                yield return PackageProvisionMethod.Automatic;
                yield return PackageProvisionMethod.FileServer;
                yield return PackageProvisionMethod.None;
            }
        }

        public string Password
        {
            get => password;
            set
            {
                if (value == password)
                {
                    return;
                }
                
                password = value;
                FirePropertyChanged(() => Password);
                // The confirmation check compares against this value, so a Toggle change
                // notification follows every password change.
                InvalidateValidation();
            }
        }

        public string PasswordConfirmation
        {
            get => passwordConfirmation;
            set
            {
                if (passwordConfirmation == value)
                {
                    return;
                }
                
                passwordConfirmation = value;
                FirePropertyChanged(() => PasswordConfirmation);
            }
        }

        public virtual BundleInfo SelectedBundle
        {
            get => selectedBundle;
            set
            {
                if (value == selectedBundle)
                {
                    return;
                }
                
                selectedBundle = value;
                FirePropertyChanged(() => SelectedBundle);

                // Set name to bundle name when name is empty.
                if (string.IsNullOrWhiteSpace(Name))
                {
                    Name = SelectedBundle.Name;
                }
            }
        }

        public virtual PackageProvisionMethod? SelectedProvisioningMethod
        {
            get => selectedProvisioningMethod;
            set
            {
                if (value == selectedProvisioningMethod)
                {
                    return;
                }
                
                selectedProvisioningMethod = value;
                FirePropertyChanged(() => SelectedProvisioningMethod);
            }
        }

        /// <summary>
        /// Not displayed in ui, flip-flopping this property forces the dialog to refresh ui layout.
        /// </summary>
        public bool Toggle
        {
            get => toggle;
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

        public RolloutSettings ToRolloutSettings()
        {
            // Null nullable values become their defaults here: a parallelism of null is stored as
            // 0, and a null provisioning method as the enum's default.
            settings = settings ?? new RolloutSettings();
            settings.Password = Password;
            settings.MaximumDegreeOfParallelism = MaximumDegreeOfParallelism.GetValueOrDefault();
            // Parallel uploads always get the same number as the degree of parallelism.
            settings.MaximumParallelUploads = MaximumDegreeOfParallelism.GetValueOrDefault();
            settings.PackageProvisioningMethod = SelectedProvisioningMethod.GetValueOrDefault();
            // The view model's own list is assigned, not a copy, so later changes to
            // DownloadCredentials show in the returned settings.
            settings.DownloadCredentials = DownloadCredentials;
            return settings;
        }

        /// <summary>
        /// With default limits 0 and 50: "abc" gives the invalid-value message, "60" the
        /// upper-limit message with 50, "-1" the lower-limit message with 0, and "25" returns null
        /// and marks the value valid.
        /// </summary>
        public string ValidateMaximumDegreeOfParallelism(string inputValue)
        {
            // The flag is cleared first, so each early return leaves the value marked invalid.
            maximumDegreeOfparallelismIsValid = false;
            if (!int.TryParse(inputValue, out int inputParallelism))
            {
                return Resources.MaxParallelismInvalidValue;
            }
            
            if (inputParallelism > upperParallelismLimit)
            {
                return string.Format(Resources.MaxParallelismUpperLimit, upperParallelismLimit);
            }
            
            if (inputParallelism < lowerParallelismLimit)
            {
                return string.Format(Resources.MaxParallelismLowerLimit, lowerParallelismLimit);
            }
                    
            maximumDegreeOfparallelismIsValid = true;
            return null;
        }

        public string ValidatePassword(string value)
        {
            var message = GetPasswordValidationMessage(IncludeCredentials, value);
            passwordIsValid = message == null;
            return message;
        }

        public string ValidatePasswordConfirmation(string value)
        {
            var message = GetPasswordConfirmationValidationMessage(IncludeCredentials, value, Password);
            passwordConfirmationIsValid = message == null;
            return message;
        }

        public string ValidateRolloutName(string value)
        {
            // In modes where the name cannot be edited, any value passes.
            nameIsValid = true;
            if (!CanEditName)
            {
                return null;
            }
            
            // The match ignores case, so "Alpha" clashes with an existing "alpha"; the file-name
            // rules are checked only when there is no clash.
            if (existingRollouts != null && existingRollouts.Contains(value, StringComparer.InvariantCultureIgnoreCase))
            {
                nameIsValid = false;
                return Resources.RolloutNameAlreadyExists;
            }
            var message = fileNameValidator.ValidateName(value);
            nameIsValid = (message == null);
            return message;
        }

        /// <summary>
        /// Fails only when credentials are included, the password is not empty and the confirmation
        /// differs by ordinal comparison; with an empty password any confirmation passes.
        /// </summary>
        internal static string GetPasswordConfirmationValidationMessage(bool includeCredentials, string value, string password)
        {
            if (includeCredentials && !string.IsNullOrEmpty(password) && !string.Equals(value, password))
            {
                return Resources.UpdateManager_SessionManagement_InvalidPasswordCombination;
            }
            return null;
        }

        [SonarSuppression("S1309", "S1066")]
        internal static string GetPasswordValidationMessage(bool includeCredentials, string value)
        {
            // A password is required only when credentials are included; with the switch off, null
            // or empty passes.
            if (includeCredentials && string.IsNullOrEmpty(value))
            {
                return Resources.UpdateManager_SessionManagement_InsufficientPassword;
            }
            return null;
        }
        
        private static int? GetConfigurationValue(string key)
        {
            // A missing key gives a null string, which TryParse rejects, so the method returns
            // null.
            if (int.TryParse(ConfigurationManager.AppSettings[key], out int val))
            {
                return val;
            }

            return null;
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so the constructor does the throwing.
        /// </summary>
        private ArgumentNullException CheckNullsInCtor(
            IUpdateManagerPersistence persistence,
            IRolloutManager rolloutManager,
            IImportDistributionDialog importDialog)
        {
            if (persistence == null)
            {
                return new ArgumentNullException(nameof(persistence));
            }

            if (rolloutManager == null)
            {
                return new ArgumentNullException(nameof(rolloutManager));
            }

            if (importDialog == null)
            {
                return new ArgumentNullException(nameof(importDialog));
            }

            return null;
        }

        protected virtual BundleInfo GetSelectedBundle(string instructionFile)
        {
            if (string.IsNullOrWhiteSpace(instructionFile))
            {
                // With no instruction file, the first available bundle is chosen, or null when the
                // list is empty.
                return AvailableBundles.FirstOrDefault();
            }

            // Matches on the bundle's full name ignoring case, and gives null when nothing
            // matches.
            return AvailableBundles.FirstOrDefault(
                b => b.FullName.Equals(instructionFile, StringComparison.InvariantCultureIgnoreCase));
        }

        private void ImportBundle()
        {
            var bundle = importDialog.ImportBundle();
            // When the dialog returns null, nothing changes; otherwise the bundle is added to the
            // list and selected, which may also fill in an empty name.
            if (bundle != null)
            {
                AvailableBundles.Add(bundle);
                SelectedBundle = bundle;
            }
        }
        
        private void InvalidateValidation()
        {
            // Flipping the value guarantees that the Toggle setter always sees a change and raises
            // a notification.
            Toggle = !Toggle;
        }
  
    }
}
