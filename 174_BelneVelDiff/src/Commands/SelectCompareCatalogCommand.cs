/*
 * Lets the user pick a catalog file and compare the selected kinematic machine against one of the
 * machines listed in it. CompareKinematicMachineCommand also runs it as a fallback when a
 * machine's original catalog or catalog entry cannot be found. Execution validates the selection
 * and its firmware, then creates a separate object store that lives only while the selection
 * dialog is open. DialogHelpers receives two callbacks. The first opens a chosen catalog path in
 * that separate store and lists its machines with progress. The second compares the selected
 * machine with the one the user picked. If the dialog's merge options ask for it, the main
 * solution is saved afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Media3D;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Views.ProgressBar;
using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.AFApplicationCore;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.Diff.Commands
{
    public class SelectCompareCatalogCommand : CompareCommand, IChangeArchiveObjectCommand
    {
        /// <summary>
        /// Reads the machine list from whichever catalog the user opens.
        /// </summary>
        private readonly IMachineCatalogService machineService;
        private readonly IServiceProvider serviceProvider;

        public SelectCompareCatalogCommand(IServiceProvider serviceProvider) :
            base(serviceProvider.GetServiceSafe<ISyritiaConfigurationService>(), serviceProvider.GetServiceSafe<IUIFramework2>(), serviceProvider.GetServiceSafe<ICompareService>(),
                serviceProvider.GetServiceSafe<IObjectStore>(), serviceProvider.GetServiceSafe<IObjectStoreManager>(), serviceProvider.GetServiceSafe<ISyritiaCommandManager>())
        {
            OriginalName = "DiffComponent.SelectCompareCatalog";

            machineService = (IMachineCatalogService)serviceProvider.GetService(typeof(IMachineCatalogService));
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// True only between a merge that requested saving and the save itself. It stays true if an
        /// active transaction prevented the save.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Uses the same rules as the kinematic machine compare, except that the parameters are
        /// ignored, so there is no drag and drop path.
        /// </summary>
        protected override CommandStates GetCommandStateInternal(object context, params object[] parameters)
        {
            var selectedKM = GetSelectedKinematicMachine();
            if (selectedKM?.Controller == null)
                return CommandStates.Disabled;

            var firmwareVersion = selectedKM.Controller.GetFirmwareVersion();
            if (firmwareVersion != null && firmwareVersion <= new Version(8, 2))
                return CommandStates.Disabled;

            if (!(UiFramework.GetSingleSelectedObject() is IKinematicMachine))
                return CommandStates.Disabled;

            return CommandStates.Enabled;
        }

        protected override void InternalExecute(object context, params object[] parameters)
        {
            var kinematicMachine = GetSelectedKinematicMachine();
            if (kinematicMachine == null)
            {
                MessageLoggerExtensions.WriteDiffError(() => Resources.CompareKinematicMachineNullError);
                return;
            }

            if (!HasFirmwareVersion(kinematicMachine, true))
            {
                MessageLoggerExtensions.WriteDiffError(() => Resources.ControllerFirmwareVersionNotSet, kinematicMachine.Controller);
                return;
            }

            // Catalogs are opened in this separate store, which leaves the main ObjectStore's
            // solution in place. The store is disposed when the dialog returns, so the callbacks
            // that capture it are only used while the dialog is open.
            using (var objectStoreForSelection = ObjectStoreManager.Create())
            {
                // The compare callback shows application-level progress only.
                var options = DialogHelpers.OpenDiffDialogSelection(new SelectionControlViewModel
                {
                    GetKinematicMachines = (str, progressTypes) => GetComparableKinematicMachinesFromCatalog(str, progressTypes, objectStoreForSelection),
                    FileFilter = string.Format(Resources.LoadCatalogFileFilter, ObjectStore.Configuration.CatalogExtension),
                    FileDialogTitle = Resources.LoadCatalogFileTitle,
                    Header = Resources.SelectCatalogHeader,
                    ActualKinematicMachine = kinematicMachine,
                    FilePathWatermark = Resources.SelectCatalogWatermark,
                    DefaultPath = ObjectStore.GetDefaultCatalogDirectory()
                }, ObjectStore.GetMergeProtocolDirectory(), km => Compare(kinematicMachine, km, AccessRightsHandling.GroupBy, ProgressTypes.Application).Result, CompareService, ObjectStore, UseExpertView);
                // Null options, for example when no merge options came back, leave Changed false.
                Changed = options != null && options.SaveSolutionAfterMerge;

                if (Changed && !ObjectStore.CurrentTransactionDomain.IsTransactionActive)
                {
                    ObjectStore.CurrentTransactionDomain.ClearTransactions();
                    ObjectStore.Solution.Save();
                    Changed = false;
                }
            }
        }

        /// <summary>
        /// Returns null after logging if the catalog cannot be opened or read. Otherwise it returns
        /// every machine in the catalog, with no filtering.
        /// </summary>
        private IEnumerable<IKinematicMachineReference> GetComparableKinematicMachinesFromCatalog(string catalogPath, ProgressTypes progressTypes, IObjectStore objectStore)
        {
            try
            {
                // ArgumentException and InvalidDataException from opening are reported as an
                // unreadable catalog; other exceptions propagate to the caller.
                objectStore.Solution.Open(catalogPath);
            }
            catch (ArgumentException)
            {
                MessageLoggerExtensions.WriteDiffError(() => Resources.OpenCatalogErrorMessage, catalogPath);
                return null;
            }
            catch (InvalidDataException)
            {
                MessageLoggerExtensions.WriteDiffError(() => Resources.OpenCatalogErrorMessage, catalogPath);
                return null;
            }

            using (var progressReporter = CreateProgressReporter(progressTypes, Resources.GetKinematicMachinesFromCatalogStart, Resources.GetKinematicMachinesFromCatalogEnd))
            {
                var result = progressReporter.Execute<IEnumerable<IKinematicMachineReference>>(() =>
                {
                    // The catalog is looked up by the name of the solution just opened from
                    // catalogPath.
                    var catalog = CatalogService.GetInstance(serviceProvider, objectStore).GetCatalog(objectStore.Solution.Name);
                    var machinesFromCatalog = machineService.GetMachinesCatalogHandler(catalog).GetMachines().ToList();
                    var machines = new List<IKinematicMachineReference>();
                    var counter = 1;
                    var sum = machinesFromCatalog.Count;
                    // Each machine advances the progress by an equal share. With 4 machines the
                    // step is 25.0 and the reports read 25, 50, 75 and 100. An empty catalog gives
                    // an infinite step, but the loop never reports and an empty list is returned.
                    var progress = 100.0/sum;
                    foreach (var machine in machinesFromCatalog)
                    {
                        // counter*progress is evaluated before counter++. The first report is
                        // therefore 25 percent with the message "1 of 4", and only then does
                        // counter become 2.
                        progressReporter.ReportProgress(counter*progress, string.Format(Resources.ProcessingItemXofY, counter++, sum, machine.Name));
                        machines.Add(machine);
                    }
                    return machines;
                });

                // Any error inside the progress action becomes the invalid-catalog message and a
                // null result.
                if (result.Error != null)
                {
                    MessageLoggerExtensions.WriteDiffError(() => Resources.OpenCatalogInvalidCatalogErrorMessage, catalogPath);
                    return null;
                }
                return result.Result;
            }
        }
    }
}
