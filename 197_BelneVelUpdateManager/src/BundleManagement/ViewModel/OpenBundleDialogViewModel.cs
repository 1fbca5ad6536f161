/*
 * Backs a dialog that opens an existing bundle or creates a new one in initial mode, and otherwise
 * edits the current bundle's settings. It keeps two name/extension pairs, one taken from the
 * chosen existing bundle and one the user types; FileName and Extension read or write whichever
 * pair IsAttributesEditable selects. Changing SelectedBundle refreshes both. Open reserves the
 * chosen name with the name generator, writes name, extension and path into the shared
 * IBundleSettings, then raises OpenRequest. Cancel releases a generated name and raises
 * CancelRequest.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.UpdateManager.BundleManagement.Model;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
    public class OpenBundleDialogViewModel : NotifyPropertyChanged
    {
        private readonly INameGenerator bundleNameGenerator;
        private readonly IBundleNameValidator bundleNameValidator;
        private readonly IBundlePersistence bundlePersistence;
        private readonly IBundleSettings bundleSettings;
        private readonly string generatedName;

        private BundleExtension bundleExtension;
        private ICommand cancelCommand;
        private string fileName;
        private BundleExtension newBundleExtension;
        private string newFileName;
        private ICommand openBundleCommand;
        private string selectedBundle;
        /// <summary>
        /// Pseudo-entry placed first in Bundles; selecting it means a new bundle is to be created.
        /// </summary>
        private readonly string createNewBundleOption = BundleManagerResources.OpenBundleDialog_CreateNewBundle;

        public OpenBundleDialogViewModel([NotNull] IBundlePersistence bundlePersistence, [NotNull] INameGenerator bundleNameGenerator, [NotNull] IBundleSettings bundleSettings, [NotNull] IBundleNameValidator bundleNameValidator)
        {
            this.bundlePersistence = bundlePersistence ?? throw new ArgumentNullException(nameof(bundlePersistence));
            this.bundleNameGenerator = bundleNameGenerator ?? throw new ArgumentNullException(nameof(bundleNameGenerator));
            this.bundleSettings = bundleSettings ?? throw new ArgumentNullException(nameof(bundleSettings));
            this.bundleNameValidator = bundleNameValidator ?? throw new ArgumentNullException(nameof(bundleNameValidator));
            // The validator is given the same settings object before any name check runs.
            this.bundleNameValidator.BundleSettings = bundleSettings;

            IsInitialMode = bundleSettings.IsInitialState;

            Bundles = new ObservableCollection<string>();
            // Bundles must be filled before the selection below, since FirstOrDefault picks from
            // it. The create-new entry is always first, so initial mode starts with it selected.
            FillBundles();
            // Setting SelectedBundle here runs UpdateFileName and UpdateSelectedBundleExtension.
            // The two name fields are reset to empty right after, which is why the name is
            // assigned afterwards.
            SelectedBundle = IsInitialMode || !bundleSettings.HasFile ? Bundles.FirstOrDefault() : bundleSettings.OriginalFilePath;
            fileName = string.Empty;
            newFileName = string.Empty;

            // In initial mode a fresh name is generated; otherwise the current bundle name serves
            // as generatedName, the baseline that the validator and Open compare against.
            if (IsInitialMode)
            {
                generatedName = bundleNameGenerator.Generate();
                FileName = generatedName;
            }
            else
            {
                FileName = bundleSettings.Name;
                generatedName = bundleSettings.Name;
            }

            Extension = bundleSettings.Extension;
        }

        public event EventHandler CancelRequest;
        public event EventHandler OpenRequest;

        public ObservableCollection<string> Bundles { get; }

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(o => Cancel())); }
        }

        public string DialogBundleNameLabel
        {
            get
            {
                if (!IsInitialMode)
                {
                    return BundleManagerResources.BundleSettingsDialog_BundleName;
                }

                return BundleManagerResources.OpenBundleDialog_BundleName;
            }
        }

        public string DialogHeaderLabel
        {
            get
            {
                if (!IsInitialMode)
                {
                    return BundleManagerResources.BundleSettingsDialog_BundleSettingsHeader;
                }

                return BundleManagerResources.OpenBundleDialog_OpenBundleHeader;
            }
        }

        public string DialogSelectedBundleLabel
        {
            get
            {
                if (!IsInitialMode)
                {
                    return BundleManagerResources.BundleSettingsDialog_SelectedBundle;
                }

                return BundleManagerResources.OpenBundleDialog_ChooseBundleLabel;
            }
        }

        public BundleExtension Extension
        {
            get { return IsAttributesEditable ? newBundleExtension : bundleExtension; }

            set
            {
                if (IsAttributesEditable)
                {
                    newBundleExtension = value;
                }
                else
                {
                    bundleExtension = value;
                }

                FirePropertyChanged();
            }
        }

        public string FileName
        {
            get { return IsAttributesEditable ? newFileName : fileName; }

            set
            {
                if (IsAttributesEditable)
                {
                    newFileName = value;
                }
                else
                {
                    fileName = value;
                }

                FirePropertyChanged();
            }
        }

        /// <summary>
        /// True whenever the dialog is not in initial mode, and in initial mode only while the
        /// create-new entry is selected. When false, the name and extension follow the selected
        /// existing bundle and are not validated.
        /// </summary>
        public bool IsAttributesEditable => IsInitialMode && IsCreateNewBundleOptionSelected || !IsInitialMode;

        public bool IsCreateNewBundleOptionSelected => SelectedBundle == createNewBundleOption;

        public bool IsInitialMode { get; }

        public ICommand OpenBundleCommand
        {
            // CanOpen also refreshes the tooltip, so the tooltip is re-evaluated each time the
            // command's availability is queried.
            get { return openBundleCommand ?? (openBundleCommand = new RelayCommand(o => Open(), o => CanOpen())); }
        }

        public string SelectedBundle
        {
            get { return selectedBundle; }

            set
            {
                if (selectedBundle == value) return;

                selectedBundle = value;

                FirePropertyChanged();

                // These two calls run after the new selection is stored, because which pair they
                // touch depends on IsAttributesEditable for the new value; IsAttributesEditable
                // itself is announced last.
                UpdateFileName();

                UpdateSelectedBundleExtension();

                FirePropertyChanged(nameof(IsAttributesEditable));
            }
        }

        public string ToolTipText => GetOkButtonTooltip();

        [UsedImplicitly]
        public string ValidatePath(string path)
        {
            // Returns an empty string when the name is acceptable; otherwise it returns the
            // validator's message for the current FileName, checked against generatedName, the
            // given path and Extension.
            return IsValidFileName()
                ? string.Empty
                : bundleNameValidator.GetErrorMessage(FileName, generatedName, path, Extension);
        }

        private void ApplyChanges()
        {
            bundleSettings.Name = FileName;
            bundleSettings.Extension = Extension;

            // The path is recorded only for an existing bundle; for a new bundle OriginalFilePath
            // is left as it was.
            if (!IsCreateNewBundleOptionSelected)
            {
                bundleSettings.OriginalFilePath = SelectedBundle;
            }
        }

        private void Cancel()
        {
            // Only initial mode generated a name of its own, so only then is it released.
            if (IsInitialMode)
            {
                bundleNameGenerator.Release(generatedName);
            }

            CancelRequest?.Invoke(this, EventArgs.Empty);
        }

        private bool CanOpen()
        {
            FirePropertyChanged(nameof(ToolTipText));

            return SelectedBundle != null && IsValidFileName();
        }

        private void FillBundles()
        {
            Bundles.Add(createNewBundleOption);

            foreach (var bundle in bundlePersistence.GetBundles())
            {
                Bundles.Add(bundle);
            }
        }

        private string GetOkButtonTooltip()
        {
            var errorMessage = ValidatePath(FileName);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            if (!IsInitialMode)
            {
                return BundleManagerResources.OpenBundleDialog_AcceptChanges;
            }

            return IsCreateNewBundleOptionSelected
                ? BundleManagerResources.OpenBundleDialog_CreateNewBundle
                : BundleManagerResources.OpenBundleDialog_OpenBundle;
        }

        private bool IsValidFileName()
        {
            return !IsAttributesEditable || bundleNameValidator.IsValidBundleName(FileName, generatedName, Extension);
        }

        private void Open()
        {
            // If the user replaced the generated name, the generated one is released before the
            // typed one is reserved. If the name is unchanged, the generated name is reserved as
            // it is.
            if (FileName != generatedName)
            {
                bundleNameGenerator.Release(generatedName);
            }

            bundleNameGenerator.Reserve(FileName);

            ApplyChanges();

            OpenRequest?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateFileName()
        {
            if (IsAttributesEditable)
            {
                FirePropertyChanged(nameof(FileName));
            }
            else
            {
                // For an existing bundle the name is its file name without extension; for example,
                // a selected path ending in Base.ext gives Base.
                FileName = Path.GetFileNameWithoutExtension(SelectedBundle);
            }
        }

        private void UpdateSelectedBundleExtension()
        {
            if (IsAttributesEditable)
            {
                FirePropertyChanged(nameof(Extension));
            }
            else
            {
                // When persistence returns no extension for the path, the enum's default value is
                // used.
                Extension = bundlePersistence.GetExtension(SelectedBundle).GetValueOrDefault();
            }
        }
    }
}
