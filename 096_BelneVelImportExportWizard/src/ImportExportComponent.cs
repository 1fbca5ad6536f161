/*
 * Hosts the import/export wizard as a framework component. It publishes a global command that
 * opens the wizard, lists its own filters, and resolves other components' filters by name. When
 * framework startup is completing, the handler caches the atoms and UI services in static
 * properties. It also loads the configured filter providers into a shared binding list and a
 * format-to-display-name map. ShowWizard opens the dialog and can preselect a filter from a
 * component and format name. RunWizardSilent runs a matching filter without showing the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.ObjectStore;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.ImportExportWizard.Wizard;
using System.Windows.Forms;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.ImportExportWizard
{
    [ToolboxItem(false)]
    public class ImportExportComponent : SyritiaComponent, IWizardProvider, IImportExportFactory
    {
        public ImportExportComponent()
        {
            // The list is static, so each new instance replaces the shared list with an empty one;
            // the startup handler fills it later.
            providers = new BindingList<ImportExportFilterProvider>();
        }

        #region Properties

        /// <summary>
        /// The command that shows the wizard.
        /// </summary>
        public override System.Collections.IEnumerable Commands
        {
            // A new one-element array is built on each access; the global command named
            // ImportExport.DisplayWizard routes to DisplayWizard, which passes its parameters on
            // to ShowWizard.
            get { return new Command[] { new GlobalSyritiaCommand("ImportExport.DisplayWizard", DisplayWizard) }; }
        }

        /// <summary>
        /// Set by the startup handler and null until that handler has run; the same holds for
        /// UIFramework.
        /// </summary>
        public static IAtomsServices AtomsServices { get; internal set; }

        public static IUIFramework2 UIFramework { get; internal set; }

        /// <summary>
        /// Maps each configured provider's FormatName to its translated display name and is filled
        /// during startup.
        /// </summary>
        public Dictionary<string, string> DisplayNames
        {
            get { return formatNameToDisplayName; }
        }

        public BindingList<ImportExportFilterProvider> Providers
        {
            get { return providers; }
        }

        internal IObjectStore ObjectStore
        {
            get
            {
                // Resolved lazily and cached; if the lookup yields null, it is tried again on the
                // next access.
                if (objectStore == null)
                {
                    objectStore = GetService(typeof(IObjectStore)) as IObjectStore;
                }
                return objectStore;
            }
        }
        #endregion Properties

        #region IImportExportFactory Members

        /// <summary>
        /// Finds the component named by the provider and asks it for its filters. Returns null when
        /// that component is not a factory, or when the lookup throws; in that case the exception
        /// is logged.
        /// </summary>
        public IEnumerable<IImportExportFilter> GetImportExportFilter(ImportExportFilterProvider provider)
        {
            IImportExportFactory importer;

            try
            {
                importer = ComponentFramework.GetComponent(provider.ComponentName) as IImportExportFactory;
                if (importer != null)
                {
                    return importer.GetImportExportFilter();
                }
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }

            return null;
        }

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IImportExportFilter> GetImportExportFilter()
        {
            // This component's own filter list holds a single RoboTeam wizard.
            List<IImportExportFilter> result = new List<IImportExportFilter>();

            result.Add(new RoboTeamWizard.RoboTeamWizard());

            return result;
        }
        #endregion IImportExportFactory Members

        /// <summary>
        /// Only subscribes here; services and providers load later, when the framework raises
        /// StartupCompleting, so this must run before that event.
        /// </summary>
        public override void Initialize()
        {
            // Attach to events
            ComponentFramework.StartupCompleting += ComponentFrameworkStartupCompleted;
        }

        /// <summary>
        /// Runs, without the dialog, the first filter of the named component whose FormatName
        /// equals wizard, and returns its result. Returns null when no filter matches, and throws
        /// InvalidOperationException when the match does not implement ICanRunSilent. The dialog
        /// object only receives the active filter and the silent flag.
        /// </summary>
        public IDictionary<object, object> RunWizardSilent(string component, string wizard, params object[] parameters)
        {
            ImportExportWizard.Wizard.ImportExportWizard wizardForm = new ImportExportWizard.Wizard.ImportExportWizard(this);
            IImportExportFactory factory = AtomsServicesComponent.GetServiceFromComponent<IImportExportFactory>(ComponentFramework, component);
            foreach (IImportExportFilter filter in factory.GetImportExportFilter())
            {
                if (filter.FormatName != wizard)
                {
                    continue;
                }
                ICanRunSilent silent = filter as ICanRunSilent;
                if (!(filter is ICanRunSilent))
                {
                    throw new InvalidOperationException("This wizard can not run silent. Implement the interface ICanRunSilent to make this possible");
                }
                // The parameters are assigned before RunSilent so the filter sees them when it
                // runs.
                filter.Parameters = parameters;
                wizardForm.ActiveFilter = filter;
                wizardForm.SilentRun = true;
                return silent.RunSilent();
            }
            return null;
        }

        /// <summary>
        /// Opens the wizard modally over the main UI parent. With at least two parameters, the
        /// first names a factory component and the second a format name. The matching filter
        /// becomes active and the wizard advances past its first page.
        /// </summary>
        public DialogResult ShowWizard(params object[] parameters)
        {
            ImportExportWizard.Wizard.ImportExportWizard wizardForm = new ImportExportWizard.Wizard.ImportExportWizard(this);

            // Get the file type if possible
            if (parameters != null && parameters.Length > 1)
            {
                string factoryComponentName = parameters[0] as string;
                string filterName = parameters[1] as string;
                IImportExportFactory importExportFactory = AtomsServicesComponent.GetServiceFromComponent<IImportExportFactory>(ComponentFramework, factoryComponentName);
                IEnumerable<IImportExportFilter> filter = importExportFactory.GetImportExportFilter();
                foreach (IImportExportFilter da in filter)
                {
                    if (da.FormatName == filterName)
                    {
                        // The remaining parameters go to the filter: for {component, format, a, b}
                        // size is 4 - 2 = 2 and the filter receives {a, b}.
                        int size = parameters.Length - 2;

                        object[] param1 = new object[size];
                        Array.Copy(parameters, 2, param1, 0, size);

                        da.Parameters = param1;
                        wizardForm.ActiveFilter = da;
                        wizardForm.NextPage();
                        break;
                    }
                }
            }

            // Any dialog result other than Cancel is reported as OK.
            if (wizardForm.ShowDialog(TheApplication.MainUIParent) != DialogResult.Cancel)
            {
                return DialogResult.OK;
            }

            return DialogResult.Cancel;
        }

        // Private methods

        private void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            // Load atom services
            AtomsServices = (IAtomsServices)GetService(typeof(IAtomsServices));

            UIFramework = (IUIFramework2)GetService(typeof(IUIFramework2));

            // If the configuration entry is missing or not a provider array, the cast yields null
            // and no providers are loaded.
            ImportExportFilterProvider[] importFilterProviders = ConfigurationService.ReadConfiguration("BelneVel.ImportExportFilterProviders")
                        as ImportExportFilterProvider[];
            if (importFilterProviders != null)
            {
                foreach (ImportExportFilterProvider provider in importFilterProviders)
                {
                    // Check if there is a translation
                    string orgDisplayName = provider.DisplayName;
                    // The configured DisplayName serves as a resource key: this assembly's
                    // resources are tried first, then the common resources with the original key.
                    provider.DisplayName = Properties.Resources.ResourceManager.GetString(provider.DisplayName);
                    if (string.IsNullOrEmpty(provider.DisplayName))
                    {
                        provider.DisplayName = CommonResourceService.GetString(orgDisplayName);
                    }
                    // Dictionary.Add throws ArgumentException when two providers share a
                    // FormatName, which ends the loop before the remaining providers are added.
                    DisplayNames.Add(provider.FormatName, provider.DisplayName);
                    Providers.Add(provider);
                }
            }

        }

        /// <summary>
        /// Displays the Wizard.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="parameters"></param>
        private void DisplayWizard(object context, object[] parameters)
        {
            ShowWizard(parameters);
        }

        // Private members
        private IObjectStore objectStore = null;
        readonly Dictionary<string, string> formatNameToDisplayName = new Dictionary<string, string>();
        private static BindingList<ImportExportFilterProvider> providers;
    }
}
