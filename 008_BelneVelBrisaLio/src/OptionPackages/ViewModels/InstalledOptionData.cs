/*
 * Holds one installed option package for the extension manager lists: the package, its loaded
 * catalog, display data and restart flags. Only PreparationState and Status raise change
 * notifications, so the other properties do not update a bound view when they change. Dispose
 * releases the catalog and clears the reference, so a second call does nothing, and
 * OptionDescription then gives null.
 */
using System;
using System.Windows.Media;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    /// <summary>
    /// An installed option package as the extension manager lists it: the package, its loaded catalog and
    /// the state of a prepared installation or removal. Disposing releases the loaded catalog.
    /// </summary>
    public class InstalledOptionData : NotifyPropertyChanged, IDisposable
    {
        private PreparationState preparationState;
        private string status;

        /// <summary>
        /// Leaves every property unset, so Version and OptionDescription give null until Package
        /// and LoadedOptionCatalog are assigned.
        /// </summary>
        public InstalledOptionData()
        {
        }

        /// <summary>
        /// Name, Image and LoadedOptionCatalog are not set by this constructor.
        /// </summary>
        public InstalledOptionData(LandaliaOptionPackage package, PreparationState preparationState, bool applicationRestartRequired, bool rebootRequired)
        {
            this.Package = package;
            // The field is set directly, so construction raises no change notification.
            this.preparationState = preparationState;
            this.ApplicationRestartRequired = applicationRestartRequired;
            this.RebootRequired = rebootRequired;
        }

        public LandaliaOptionPackage Package { get; set; }

        public ILoadedOptionCatalog LoadedOptionCatalog { get; set; }

        public IOptionDescription OptionDescription => this.LoadedOptionCatalog?.OptionDescription;

        public string Name { get; set; }

        /// <summary>
        /// The null-conditional chain gives null while there is no package or no version.
        /// </summary>
        public string Version => this.Package?.Version?.ToString();

        public ImageSource Image { get; set; }

        public bool ApplicationRestartRequired { get; set; }

        public bool RebootRequired { get; set; }

        public bool UninstallationTriggered { get; set; }

        public PreparationState PreparationState
        {
            get => this.preparationState;
            set
            {
                this.preparationState = value;
                this.FirePropertyChanged();
            }
        }

        public string Status
        {
            get => this.status;
            set
            {
                this.status = value;
                this.FirePropertyChanged();
            }
        }

        public void Dispose()
        {
            this.LoadedOptionCatalog?.Dispose();
            this.LoadedOptionCatalog = null;
        }
    }
}
