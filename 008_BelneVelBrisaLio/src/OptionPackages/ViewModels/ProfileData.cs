/*
 * Bindable model of one option profile for the profile manager: its name, active and default
 * flags, the underlying ExtendedOptionProfile and the list of its installed options. It is filled
 * either by a caller setting its properties, or by the constructor that takes a profile. That
 * constructor builds one InstalledOptionData per option through OptionProfileAdapterCreator, using
 * the settings carried by OptionProfileAdapterUtils. Disposing a ProfileData disposes every
 * installed option in its list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.CoreUtil.Windows;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    [CLSCompliant(false)]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global", Justification = "Global namespace is irrelevant for databinding usage")]
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global", Justification = "Global namespace is irrelevant for databinding usage")]
    public class ProfileData : NotifyPropertyChanged, INotifyDataErrorInfo, IDisposable
    {
        private bool isActive;
        private bool isRenaming;
        private string name;

        /// <summary>
        /// The reference never changes, but the contents do; BindingList raises list-change events
        /// as items are added.
        /// </summary>
        public BindingList<InstalledOptionData> InstalledOptions { get; } = new BindingList<InstalledOptionData>();

        public ProfileData()
        {
        }

        public ProfileData(ExtendedOptionProfile optionProfile, OptionProfileAdapterUtils utils)
        {
            IsActive = optionProfile.IsActive;
            IsDefault = optionProfile.IsDefault;
            Name = optionProfile.Name;
            Profile = optionProfile;

            // Must run after Profile is assigned, because InitializeOptionPackages reads
            // Profile.Options.
            InitializeOptionPackages(utils);
        }

        private void InitializeOptionPackages(OptionProfileAdapterUtils utils)
        {
            var adapter = new OptionProfileAdapterCreator();

            Profile.Options.Select(option => adapter.CreateOptionData(option, utils.OptionCatalogStoreCache, utils.PreparationState, utils.RestartRequired, utils.RebootRequired, utils.LoadCatalog)).ToList()
                .ForEach(x => InstalledOptions.Add(x));
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Per-property errors are not provided; every call throws NotSupportedException.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            throw new NotSupportedException();
        }

        public bool HasErrors { [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Required for ...INotifyDataErrorInfo")] get; }

        public bool IsActive
        {
            get => isActive;
            set
            {
                isActive = value;
                FirePropertyChanged(nameof(IsActive));
            }
        }

        /// <summary>
        /// A plain auto-property: unlike IsActive and Name, changing it raises no notification.
        /// </summary>
        public bool IsDefault { get; set; }

        public bool IsRenaming
        {
            get => isRenaming;
            set
            {
                isRenaming = value;
                FirePropertyChanged(nameof(IsRenaming));
            }
        }

        public string Name
        {
            get => name;
            set
            {
                // An equal name is ignored, so no change event fires. While name is still null,
                // every assignment fires one, even an assignment of null.
                if (name != null && name.Equals(value))
                {
                    return;
                }

                name = value;
                FirePropertyChanged(nameof(Name));
            }
        }

        public ExtendedOptionProfile Profile { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            // With false nothing is released; with true only the managed InstalledOptionData items
            // in the list are disposed.
            if (!disposing)
            {
                return;
            }

            foreach (var installedOptionData in InstalledOptions)
            {
                installedOptionData.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
