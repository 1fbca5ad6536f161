/*
 * Lets the user pick another project file and compare the selected kinematic machine against
 * machines from that project that have the same number of axes. DialogHelpers receives two
 * callbacks. The path callback loads the project, filters its machines by axis count, reads their
 * icons and closes the project. The compare callback returns the comparison result, or logs the
 * error and returns null. Unlike the catalog command, this one ignores the dialog's return value
 * and never saves the solution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Views.ProgressBar;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.Components;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AFApplicationCore;

namespace BelneVel.Diff.Commands
{
    public class SelectCompareProjectCommand : CompareCommand
    {
        private readonly IMachineCatalogService machineService;
        private ITraceLogger traceLogger;

        /// <summary>
        /// Created lazily for the runtime type, so a derived class logs under its own type.
        /// </summary>
        public ITraceLogger TraceLogger => traceLogger ?? (traceLogger = BelneVel.CoreUtil.Logging.LoggerFactory.GetLogger(GetType()));

        public SelectCompareProjectCommand(IServiceProvider serviceProvider) :
            base(serviceProvider.GetServiceSafe<ISyritiaConfigurationService>(), serviceProvider.GetServiceSafe<IUIFramework2>(), serviceProvider.GetServiceSafe<ICompareService>(), serviceProvider.GetServiceSafe<IObjectStore>(),
            serviceProvider.GetServiceSafe<IObjectStoreManager>(), serviceProvider.GetServiceSafe<ISyritiaCommandManager>())
        {
            OriginalName = "DiffComponent.SelectCompareProject";

            machineService = (IMachineCatalogService)serviceProvider.GetService(typeof(IMachineCatalogService));
        }

        internal IEnumerable<IKinematicMachineReference> GetComparableKinematicMachinesFromProject(IKinematicMachine referenceKinematicMachine, string projectPath,
            ProgressTypes progressTypes)
        {
            // The reference machine supplies the axis count, so a null machine is rejected before
            // any project is loaded.
            if (referenceKinematicMachine == null) throw new ArgumentNullException(nameof(referenceKinematicMachine));

            var comparingObjectStore = LoadObjectStore(projectPath);
            var comparingProject = comparingObjectStore.Solution.WorkingProject;

            var axesCount = referenceKinematicMachine.KinematicNodes.Count;

            // Machines without product information are dropped. The rest must have an axes count
            // equal to the reference's node count, so a 6-node machine only matches 6-axis
            // machines.
            var machines = machineService.GetMachinesCatalogHandler(comparingProject).GetMachines()
                .Where(machine => machine.ProductInformation != null && machine.ProductInformation.AxesCount == axesCount).ToList();

            // Each icon is read while the project solution is still open, before it is closed
            // below.
            foreach (var machine in machines) machine.GetIcon<Icon>();
            comparingObjectStore.Solution.Close();
            // The references are returned after their solution has been closed.
            return machines;
        }

        /// <summary>
        /// Uses the same enablement rules as the catalog selection command.
        /// </summary>
        protected override CommandStates GetCommandStateInternal(object context, params object[] parameters)
        {
            var selectedKm = GetSelectedKinematicMachine();
            if (selectedKm?.Controller == null)
                return CommandStates.Disabled;

            var firmwareVersion = selectedKm.Controller.GetFirmwareVersion();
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

            // The dialog's result is ignored, so no save follows a merge here.
            DialogHelpers.OpenDiffDialogSelection(new SelectionControlViewModel
            {
                GetKinematicMachines = (str, progressTypes) => GetComparableKinematicMachinesFromProject(kinematicMachine, str, progressTypes),
                FileFilter = string.Format(Resources.LoadProjectFileFilter, ObjectStore.Configuration.ProjectExtension),
                FileDialogTitle = Resources.LoadProjectFileTitle,
                Header = Resources.SelectProjectHeader,
                ActualKinematicMachine = kinematicMachine,
                FilePathWatermark = Resources.SelectProjectWatermark,
                DefaultPath = ObjectStore.Configuration.DefaultSolutionDirectory
            }, ObjectStore.GetMergeProtocolDirectory(), kM =>
            {
                // The compare shows application-level progress only.
                var compareResult = Compare(kinematicMachine, kM, AccessRightsHandling.GroupBy, ProgressTypes.Application);
                if (compareResult.Error == null)
                    return compareResult.Result;
                TraceLogger.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.ErrorDuringCompare, compareResult.Error.Message));
                MessageLoggerExtensions.WriteDiffError(() => Resources.ErrorDuringCompare, compareResult.Error.Message);
                // After the error has been traced and shown, null is handed back to the dialog in
                // place of a result.
                return null;
            }, CompareService, ObjectStore, UseExpertView);
        } 
    }
}
