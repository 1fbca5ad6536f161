/*
 * Options page for the default solution and catalog folders, the solution startup mode, the
 * automatic project update type and the profile switch settings. These are shown through a WPF
 * control in elementHost with this page as its DataContext. Initialize resolves the services and
 * reads each setting into an original field, then copies it into a working field. The bound
 * properties change the working field and announce it through PropertyChanged. Apply writes a
 * setting only where the working value differs from the original. The profile switch settings are
 * the exception and follow a dirty flag. Apply uses the services Initialize resolves, so
 * Initialize must run first.
 */
using System;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection;
using BelneVel.BrisaLio.ProjectManager;
using BelneVel.BrisaLio.Properties;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.BrisaLio.Optionpage
{
    public partial class ProjectHandlingOptionsPage : System.Windows.Forms.UserControl, ISyritiaOptionsPage, INotifyPropertyChanged
    {
        private ISyritiaConfigurationService configurationService;
        private ISyritiaApplicationPathService pathService;
        private IObjectStoreUI2 objectStoreUi;
        /// <summary>
        /// Each setting has an original read in Initialize and a working copy edited through the
        /// properties.
        /// </summary>
        private AutoProjectUpdateType originalAutomaticProjectUpdate;
        private AutoProjectUpdateType automaticProjectUpdate;
        private string originalSolutionDirectory;
        private string solutionDirectory;
        private string originalCatalogDirectory;
        private string catalogDirectory;
        private SolutionStartup originalSolutionStartup;
        private SolutionStartup solutionStartup;
        private bool isAutomaticActivationEnabled;
        private bool disableProfileActivationDialog;

        public ProjectHandlingOptionsPage()
        {
            this.InitializeComponent();

            // One view model per enum member, in Enum.GetValues order, as the choices for
            // AutomaticProjectUpdate.
            this.AutomaticProjectUpdateValues = Enum.GetValues(typeof(AutoProjectUpdateType))
                                                    .Cast<AutoProjectUpdateType>()
                                                    .Select(t => new AutoProjectUpdateTypeViewModel(t))
                                                    .ToList();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Apply()
        {
            this.SaveChangedValues();
        }

        public virtual bool CanHelp()
        {
            // No help is offered, so Help does nothing.
            return false;
        }

        public virtual void Help()
        {
        }

        public virtual void Initialize()
        {
            // Created with this page as DataContext so the control's bindings and handlers reach
            // these properties.
            this.elementHost.Child = new ProjectHandlingOptionsPageControl() { DataContext = this };

            // A missing required service throws ServiceNotFoundException before any setting is
            // read.
            this.configurationService = this.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            if (this.configurationService == null)
            {
                throw new ServiceNotFoundException(typeof(ISyritiaConfigurationService).FullName);
            }

            this.pathService = this.GetService(typeof(ISyritiaApplicationPathService)) as ISyritiaApplicationPathService;
            if (this.pathService == null)
            {
                throw new ServiceNotFoundException(typeof(ISyritiaApplicationPathService).FullName);
            }

            this.objectStoreUi = (IObjectStoreUI2)this.GetService(typeof(IObjectStoreUI2));
            if (this.objectStoreUi == null)
            {
                throw new ServiceNotFoundException(typeof(IObjectStoreUI2).FullName);
            }

            this.originalAutomaticProjectUpdate = new ProjectHandlingConfiguration(this.configurationService).AutomaticProjectUpdate;

            // IObjectStore is optional here: without it both original directories are null.
            var objectMgr = (IObjectStore)this.GetService(typeof(IObjectStore));
            this.originalSolutionDirectory = objectMgr?.Configuration.DefaultSolutionDirectory;
            this.originalCatalogDirectory = objectMgr?.Configuration.DefaultCatalogDirectory;
            // Read from the same object store UI configuration that SaveChangedValues writes to.
            this.originalSolutionStartup = this.objectStoreUi.Configuration.SolutionStartup;

            this.automaticProjectUpdate = this.originalAutomaticProjectUpdate;

            this.solutionDirectory = this.originalSolutionDirectory;
            this.catalogDirectory = this.originalCatalogDirectory;
            this.solutionStartup = this.originalSolutionStartup;

            // Falls back to a new configuration with best profile inspection disabled when the
            // section is missing or of another type.
            var profileSwitchConfig =
                this.configurationService.ReadConfiguration(ProfileSwitchConfiguration.SectionName) as
                ProfileSwitchConfiguration ?? new ProfileSwitchConfiguration { IsBestProfileInspectionDisabled = true };
            // Assigning through the properties sets IsProfileSwitchDirty, so the first Apply after
            // Initialize writes the profile switch section even when nothing was edited.
            this.DisableProfileActivationDialog = profileSwitchConfig.IsBestProfileInspectionDisabled;
            this.IsAutomaticActivationEnabled = profileSwitchConfig.IsAutomaticActivationEnabled;
        }

        public virtual void ShowError()
        {
        }

        /// <summary>
        /// Forwards to the Validate inherited from the WinForms container control.
        /// </summary>
        bool ISyritiaOptionsPage.Validate()
        {
            return this.Validate();
        }

        public System.Collections.Generic.IEnumerable<AutoProjectUpdateTypeViewModel> AutomaticProjectUpdateValues { get; }

        public AutoProjectUpdateTypeViewModel AutomaticProjectUpdate
        {
            get
            {
                // Maps the stored enum back to its view model, or null if none has that type.
                return this.AutomaticProjectUpdateValues.FirstOrDefault(x => x.Type.Equals(this.automaticProjectUpdate));
            }

            set
            {
                // Null values are ignored and keep the current update type.
                if (value == null)
                {
                    return;
                }

                var selectedUpdateType = value.Type;
                // An equal value raises no PropertyChanged.
                if (this.automaticProjectUpdate == selectedUpdateType)
                {
                    return;
                }

                this.automaticProjectUpdate = selectedUpdateType;

                this.FirePropertyChanged(nameof(this.AutomaticProjectUpdate));
            }
        }

        public string CatalogDirectory
        {
            get
            {
                return this.catalogDirectory;
            }

            set
            {
                // String equality, so assigning the same path raises nothing.
                if (this.catalogDirectory == value)
                {
                    return;
                }

                this.catalogDirectory = value;

                this.FirePropertyChanged(nameof(this.CatalogDirectory));
            }
        }

        public string SolutionDirectory
        {
            get
            {
                return this.solutionDirectory;
            }

            set
            {
                if (this.solutionDirectory == value)
                {
                    return;
                }

                this.solutionDirectory = value;

                this.FirePropertyChanged(nameof(this.SolutionDirectory));
            }
        }

        public SolutionStartup SolutionStartup
        {
            get
            {
                return this.solutionStartup;
            }

            set
            {
                if (this.solutionStartup == value)
                {
                    return;
                }

                this.solutionStartup = value;

                this.FirePropertyChanged(nameof(this.SolutionStartup));
            }
        }

        public bool IsAutomaticActivationEnabled
        {
            get
            {
                return this.isAutomaticActivationEnabled;
            }

            set
            {
                // No equality check: every assignment, even of the same value, marks the profile
                // switch settings dirty and raises PropertyChanged.
                this.isAutomaticActivationEnabled = value;
                this.IsProfileSwitchDirty = true;

                this.FirePropertyChanged(nameof(this.IsAutomaticActivationEnabled));
            }
        }

        public bool DisableProfileActivationDialog
        {
            get
            {
                return this.disableProfileActivationDialog;
            }
            set
            {
                this.disableProfileActivationDialog = value;
                this.IsProfileSwitchDirty = true;

                this.FirePropertyChanged(nameof(this.DisableProfileActivationDialog));
                // DisableAutomaticActivationSetting is derived from this field, so it is announced
                // too; e.g. setting true makes it false.
                this.FirePropertyChanged(nameof(this.DisableAutomaticActivationSetting));
            }
        }

        public bool DisableAutomaticActivationSetting
        {
            get { return !this.disableProfileActivationDialog; }
        }

        /// <summary>
        /// Set by the two profile switch setters and cleared once Apply has written the section.
        /// </summary>
        private bool IsProfileSwitchDirty { get; set; }

        public void ResetDefaultSolutionDirectory()
        {
            // Goes through the setter, so the bound control shows the value read at Initialize
            // again.
            this.SolutionDirectory = this.originalSolutionDirectory;
        }

        protected void FirePropertyChanged(string name)
        {
            // With no subscribers nothing is raised.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void SaveChangedValues()
        {
            // The three object store settings share one write: e.g. a new solution folder and a
            // new startup mode give two assignments but a single ObjectStoreUIConfiguration.Write.
            var hasChanged = false;

            if (this.solutionDirectory != this.originalSolutionDirectory)
            {
                // The new folder is set both as the path service entry UserProjects and in the
                // object store configuration.
                this.pathService.SetPath("UserProjects", this.solutionDirectory);

                this.objectStoreUi.Configuration.DefaultSolutionDirectory = this.solutionDirectory;
                hasChanged = true;
            }

            if (this.catalogDirectory != this.originalCatalogDirectory)
            {
                // The same two updates as for the solution folder, under the path service entry
                // Catalogs.
                this.pathService.SetPath("Catalogs", this.catalogDirectory);
                this.objectStoreUi.Configuration.DefaultCatalogDirectory = this.catalogDirectory;

                hasChanged = true;
            }

            if (this.solutionStartup != this.originalSolutionStartup)
            {
                this.objectStoreUi.Configuration.SolutionStartup = this.solutionStartup;

                hasChanged = true;
            }

            if (hasChanged)
            {
                ObjectStoreUIConfiguration.Write(this.configurationService, this.objectStoreUi.Configuration);
            }

            // The update type is saved on its own through ProjectHandlingConfiguration.
            if (this.originalAutomaticProjectUpdate != this.automaticProjectUpdate)
            {
                var configuration = new ProjectHandlingConfiguration(this.configurationService)
                                    {
                                        AutomaticProjectUpdate = this.automaticProjectUpdate
                                    };

                configuration.Save();
            }

            if (this.IsProfileSwitchDirty)
            {
                // Both profile switch values are written together even if only one changed.
                var profileSwitchConfig = new ProfileSwitchConfiguration
                                          {
                                              IsAutomaticActivationEnabled = this.IsAutomaticActivationEnabled,
                                              IsBestProfileInspectionDisabled = this.DisableProfileActivationDialog
                                          };

                this.configurationService.WriteConfiguration(ProfileSwitchConfiguration.SectionName,
                                                             profileSwitchConfig);

                // Cleared so a further Apply without edits does not write the section again.
                this.IsProfileSwitchDirty = false;
            }
        }
    }
}
