/*
 * View model for a property editor panel that shows the options assigned to a selected device
 * controller and the installed option packages that could still be added. It is a shared MEF part:
 * the editor hands it a selection through ActiveObject or ActiveObjects, and
 * SelectDeviceController resolves that to a controller, rebuilds both collections and calls
 * Refresh so every bound property is re-read. The list of installed packages is read once at
 * construction and again after each layout load. Adding and deleting run the matching command on
 * the selected controller, request code generation only when the option count changed, and then
 * reselect the controller to rebuild the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Caliburn.Micro;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.Progress;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior;
using Utils = LanviTix.ObjectStoreMagic.Utils;

namespace LanviTix.ObjectStoreMagic.OptionsHandling
{
    /// <summary>
    ///     View model for the LANDALIA controller properties view content.
    /// </summary>
    [Export(typeof(TelveVo.UX.Shared.IPropertyEditorExtendedContent))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ControllerOptionsViewModel : Screen, TelveVo.UX.Shared.IPropertyEditorExtendedContent
    {
        #region Non-public instance fields

        /// <summary>
        /// A list counts as short when it has at most this many entries: 10 options gives true, 11
        /// gives false.
        /// </summary>
        private const int ListCountThreshold = 10;

        private readonly ISyritiaComponentFramework componentFramework;

        private readonly IProjectIntegration projectIntegration;

        private IDeviceController selectedDeviceController;

        #endregion

        #region Construction

        [ImportingConstructor]
        public ControllerOptionsViewModel(
            [Import] TelveVo.Create3D.IApplication application,
            [Import] ISyritiaComponentFramework componentFramework,
            [Import] IProjectIntegration projectIntegration)
        {
            this.componentFramework = componentFramework;
            this.projectIntegration = projectIntegration;
            CacheViews = false;
            InstalledOptions = OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.HostInstalled).ToList();

            // Adding or removing options can not only change `ControllerOptions`, but also `CandidatesToInstall`.
            application.LayoutLoaded += (sender, args) =>
                                            {
                                                // Only InstalledOptions is replaced here;
                                                // CandidatesToInstall shows the new list after the
                                                // next SelectDeviceController call.
                                                InstalledOptions =
                                                    OptionPackageAccess.Instance.GetOptionPackages(
                                                        RepositoryLocation.HostInstalled).ToList();
                                            };
        }

        #endregion

        #region Public members

        /// <inheritdoc />
        public int OrderPriority { get; } = 300;

        /// <summary>
        /// Filled by SelectDeviceController with the installed packages whose Name matches no
        /// assigned option's Identifier.
        /// </summary>
        public ObservableCollection<LandaliaOptionPackage> CandidatesToInstall { get; } =
            new ObservableCollection<LandaliaOptionPackage>();

        public ObservableCollection<OptionInfo> ControllerOptions { get; } = new ObservableCollection<OptionInfo>();

        /// <inheritdoc />
        public bool CanHandle(object obj) { return GetSelectedDeviceController(obj) != null; }

        /// <inheritdoc />
        public object ActiveObject
        {
            // The getter always returns null; the setter is the only way a selection reaches this
            // model.
            get { return null; }
            set { SelectDeviceController(value); }
        }

        /// <inheritdoc />
        public IList<TelveVo.Create3D.INamed> ActiveObjects
        {
            get { return Array.Empty<TelveVo.Create3D.INamed>(); }
            // Only the first selected object is used; a null or empty list selects nothing and
            // clears both lists.
            set { SelectDeviceController(value?.FirstOrDefault()); }
        }

        public bool CandidatesToInstallAvailable { get { return CandidatesToInstall.Any(); } }

        public bool ControllerHasOptions { get { return ControllerOptions.Any(); } }

        /// <summary>
        /// True when both lists are empty.
        /// </summary>
        public bool NothingToDo { get { return !ControllerHasOptions && !CandidatesToInstallAvailable; } }

        public int Priority { get { return 20; } }

        #endregion

        #region Non-public members

        private IList<LandaliaOptionPackage> InstalledOptions { get; set; }

        #region Properties

        public bool HasLessThanThresholdAssignedOptions
        {
            get { return ControllerOptions.Count <= ListCountThreshold; }
        }

        public bool HasLessThanThresholdCandidates { get { return CandidatesToInstall.Count <= ListCountThreshold; } }

        #endregion

        #region Methods

        /// <summary>
        /// A component is resolved through its domain object under the controller key; any other
        /// object counts only if it is itself a controller, and otherwise null is returned, which
        /// makes CanHandle false.
        /// </summary>
        private static IDeviceController GetSelectedDeviceController(object hintObject)
        {
            var component = hintObject as TelveVo.Create3D.ISimComponent;

            if (component != null)
            {
                return Utils.GetDomainObject<IDeviceController>(component, "WoVDeviceControllerSystemPath");
            }

            return hintObject as IDeviceController;
        }

        public void AddOptionToController(object dataContext)
        {
            // Anything other than an option package is ignored.
            var candidate = dataContext as LandaliaOptionPackage;
            if (candidate == null)
            {
                return;
            }

            var objectStore = Utils.GetService<IObjectStore>(componentFramework);

            // Null when no catalog named after the package is in the solution or that catalog has
            // no "Option" entry.
            IOptionDescription option = GetOptionDescription(objectStore, candidate);
            if (option == null)
            {
                TelveVo.UX.Shared.VcMessageBox.Show(
                    $"Option '{candidate.DisplayName}' cannot be found. Reinstall the option and try again.", true, null);
                return;
            }

            using (var progress = new ProgressDialog(ProgressOptions.Progress(Properties.Resources.AddOption + " ...", true)))
            {
                progress.Show();
                progress.Report(Properties.Resources.AddOption + " " + option.DisplayName, 30);
                // The count taken before the command is compared afterwards to learn whether an
                // option was really added; a cancel, or a missing provider or command, leaves it
                // unchanged.
                int cntExistingOptions = selectedDeviceController.Options.Count;

                try
                {
                    Utils.GetService<ICommandProvider>(componentFramework)?
                                      .GetCommand<IAddOptionCommand>()?
                                      .Execute(selectedDeviceController, option,
                                                new AddOptionCommandDialogBehavior(objectStore,
                                                                                      selectedDeviceController,
                                                                                      null));
                }
                catch (OperationCanceledException)
                {

                }

                if (cntExistingOptions != selectedDeviceController.Options.Count)
                {
                    // A new CancellationToken can never be cancelled, so code generation runs to
                    // its end.
                    projectIntegration.RequestCodeGeneration(false, false, progress, new CancellationToken());
                }
            }

            // Reselecting rebuilds both lists from the controller's current options.
            SelectDeviceController(selectedDeviceController);
        }

        public void DeleteControllerOption(object dataContext)
        {
            // Entries without an option description, such as ones built from plain strings, cannot
            // be deleted and are ignored.
            if (!(dataContext is OptionInfo info && info.OptionDescription != null)) { return; }

            using (var busy = new TelveVo.UX.Shared.BusyScope(
                    true,
                    LanviTix.ObjectStoreMagic.Properties.Resources.DeleteOption + " ...",
                    Caliburn.Micro.IoC.Get<TelveVo.Create3D.IApplication>(),
                    false,
                    true))
            {
                // The work is handed over as an unstarted Task, so the count check and code
                // generation run inside it, after the delete command.
                busy.ShowDialog(new System.Threading.Tasks.Task(() =>
                {
                    int cntExistingOptions = selectedDeviceController.Options.Count;

                    busy.UpdateProgress(
                        LanviTix.ObjectStoreMagic.Properties.Resources.DeleteOption + " " + info.DisplayName, 30);

                    Utils.GetService<ICommandProvider>(componentFramework)?.GetCommand<IDeleteOptionCommand>()?
                                      .Execute(info.OptionDescription,
                                               new DeleteOptionCommandDialogBehavior(true, true, true, null));

                    if (cntExistingOptions != selectedDeviceController.Options.Count)
                    {
                        projectIntegration.RequestCodeGeneration(false, false);
                    }
                }));
            }

            SelectDeviceController(selectedDeviceController);
        }

        private IOptionDescription GetOptionDescription(IObjectStore objectStore, LandaliaOptionPackage landaliaOptionPackage)
        {
            // The catalog key is the package Name and the option is its "Option" entry; both must
            // be present.
            string catalogName = landaliaOptionPackage.Name;
            if (!objectStore.Solution.Catalogs.TryGetValue(catalogName, out ICatalog catalog) ||
                !catalog.Contains("Option"))
            {
                return null;
            }

            return catalog["Option"] as IOptionDescription;
        }

        private void SelectDeviceController(object selectedObject)
        {
            selectedDeviceController = GetSelectedDeviceController(selectedObject);
            // A null selection clears the lists from the previous controller, so no add or delete
            // can be started without a selected controller.
            if (selectedDeviceController == null)
            {
                ControllerOptions.Clear();
                CandidatesToInstall.Clear();
                Refresh();
                return;
            }

            ControllerOptions.Clear();

            foreach (IOptionDescription option in selectedDeviceController.Options)
            {
                ControllerOptions.Add(new OptionInfo(option));
            }

            // A lazy query, evaluated during the Where below once ControllerOptions is filled.
            // Example: assigned identifiers A and B with installed packages A and C leave only C
            // as a candidate.
            var alreadyInstalledOptions = ControllerOptions.Select(o => o.Identifier);

            CandidatesToInstall.Clear();

            var candidates = InstalledOptions.Where(o => !alreadyInstalledOptions.Contains(o.Name));
            foreach (var candidate in candidates)
            {
                CandidatesToInstall.Add(candidate);
            }

            // Screen.Refresh notifies a change of every property, so the computed flags such as
            // NothingToDo are re-read by the view.
            Refresh();
        }

        #endregion

        #endregion
    }
}
