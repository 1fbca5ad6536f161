/*
 * Compares a kinematic machine against a reference machine and shows the differences in a diff
 * dialog. Both the state check and the execution first pass the raw parameters through
 * GetParameter. A non-null parameter object means a drag and drop of two machines, which are
 * compared directly. Otherwise the selected machine is used: its original catalog is opened if
 * needed, its catalog reference is resolved, and the variant that matches its controller is built
 * as the right side. If the catalog or the reference is missing, the injected
 * SelectCompareCatalogCommand runs instead so another catalog can be picked. After the dialog
 * closes, Changed decides whether the solution is saved.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Components;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.Properties;
using BelneVel.Diff.ViewModels;
using BelneVel.Diff.Views;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AFApplicationCore;

namespace BelneVel.Diff.Commands
{
    public class CompareKinematicMachineCommand : CompareCommand, IChangeArchiveObjectCommand
    {
        /// <summary>
        /// Static, so all instances share one logger, which is used only to trace compare errors.
        /// </summary>
        private static readonly ITraceLogger TraceLogger = LoggerFactory.GetLogger(typeof(CompareKinematicMachineCommand));

        private readonly IServiceProvider serviceProvider;
        private readonly IMachineCatalogService machineCatalogService;

        public CompareKinematicMachineCommand(
            IServiceProvider serviceProvider,
            SelectCompareCatalogCommand compareCatalogCommand) :
            base(serviceProvider.GetServiceSafe<ISyritiaConfigurationService>(), serviceProvider.GetServiceSafe<IUIFramework2>(), serviceProvider.GetServiceSafe<ICompareService>(), serviceProvider.GetServiceSafe<IObjectStore>(),
            serviceProvider.GetServiceSafe<IObjectStoreManager>(), serviceProvider.GetServiceSafe<ISyritiaCommandManager>())
        {
            this.serviceProvider = serviceProvider;
            this.CompareCatalogCommand = compareCatalogCommand;

            OriginalName = "DiffComponent.CompareKinematicMachine";

            machineCatalogService = serviceProvider.GetServiceSafe<IMachineCatalogService>();
        }

        /// <summary>
        /// Set by ShowDiffDialog after the dialog closes. It is true only when the merge asked for
        /// the solution to be saved, and it goes back to false once that save has run.
        /// </summary>
        public bool Changed { get; set; }

        public SelectCompareCatalogCommand CompareCatalogCommand { get; }

        /// <summary>
        /// Both sides must exist and have the same number of kinematic nodes. For example, a 6-node
        /// machine dropped onto a 7-node machine leaves the command disabled.
        /// </summary>
        internal static CommandStates CanExecuteDragAndDropKinematicMachine(CompareKinematicCommandParameter parameter)
        {
            var moveToKinematicMachine = parameter.Right;
            var moveFromKinematicMachine = parameter.Left;

            if (moveToKinematicMachine == null || moveFromKinematicMachine == null)
                return CommandStates.Disabled;
            if (moveFromKinematicMachine.KinematicNodes.Count != moveToKinematicMachine.KinematicNodes.Count)
                return CommandStates.Disabled;

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Accepts either one ready-made parameter object or two raw objects taken as left and
        /// right. Any other count, or a null array, gives null. Items that are not machines become
        /// null sides through the as casts, and a single item of another type also yields null.
        /// </summary>
        internal static CompareKinematicCommandParameter GetParameter(object[] parameters)
        {
            if (parameters != null)
            {
                if (parameters.Length == 1)
                    return parameters[0] as CompareKinematicCommandParameter;
                if (parameters.Length == 2)
                    return new CompareKinematicCommandParameter {Left = parameters[0] as IKinematicMachine, Right = parameters[1] as IKinematicMachine};
            }

            return null;
        }

        /// <summary>
        /// Drag and drop is recognised only by a parameter object existing. An object with null
        /// sides still counts, and the callers handle those sides.
        /// </summary>
        internal static bool IsDragAndDrop(CompareKinematicCommandParameter parameters)
        {
            return parameters != null;
        }

        protected override CommandStates GetCommandStateInternal(object context, params object[] parameters)
        {
            var commandParameter = GetParameter(parameters);

            // The current selection wins. The drop target (Right) is only used when nothing is
            // selected, and the firmware check then applies to whichever machine was found.
            var selectedKM = GetSelectedKinematicMachine() ?? commandParameter?.Right;
            if (selectedKM?.Controller == null)
                return CommandStates.Disabled;

            var firmwareVersion = selectedKM.Controller.GetFirmwareVersion();
            // An unknown (null) firmware version does not disable the command. Versions of 8.2 or
            // lower do, so 8.2 is disabled while 8.3 is enabled.
            if (firmwareVersion != null && firmwareVersion <= new Version(8, 2))
                return CommandStates.Disabled;

            // For drag and drop only the node counts decide, and the selection type is not
            // checked.
            if (IsDragAndDrop(commandParameter))
                return CanExecuteDragAndDropKinematicMachine(commandParameter);
            if (!(UiFramework.GetSingleSelectedObject() is IKinematicMachine))
                return CommandStates.Disabled;

            return CommandStates.Enabled;
        }

        protected override void InternalExecute(object context, params object[] parameters)
        {
            var commandParameter = GetParameter(parameters);
            // Drag and drop skips the catalog lookup entirely; the two given machines are compared
            // as they are.
            if (IsDragAndDrop(commandParameter))
            {
                DragAndDropKinematicMachineCompare(commandParameter);
                return;
            }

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

            // If the original catalog is not present, opening it is tried once. If it is still
            // absent, the error is reported and the user is sent to catalog selection.
            if (!kinematicMachine.CatalogExists(ObjectStore))
            {
                kinematicMachine.OpenOriginalCatalog(ObjectStore);
                if (!kinematicMachine.CatalogExists(ObjectStore))
                {
                    MessageLoggerExtensions.WriteDiffError(() => Resources.CompareKinematicMachineCatalogDoesNotExists, kinematicMachine.GetOriginalCatalogName(), kinematicMachine.DisplayName);
                    CompareCatalogCommand.Execute(null, null);
                    return;
                }
            }

            // A null reference means the machine is not listed in the opened catalog, which
            // triggers the same fallback to catalog selection.
            var reference = kinematicMachine.GetMachineReference();
            if (reference == null)
            {
                MessageLoggerExtensions.WriteDiffError(() => Resources.CompareKinematicMachineNotInCatalogError, kinematicMachine.DisplayName, kinematicMachine.GetOriginalCatalogName());
                CompareCatalogCommand.Execute(null, null);
                return;
            }

            // This throws instead of logging because variant selection needs the controller's
            // generation type, firmware type, firmware version and voltage.
            if (kinematicMachine.Controller == null)
                throw new NotSupportedException("DeviceController not given, but required.");
            var controller = kinematicMachine.Controller;
            // The matching variant is materialised as a new machine in the current object store,
            // under the left machine's original name.
            var rightKinematicMachine = reference.GetVariant(controller.GetControllerGenerationType(), controller.GetControllerFirmwareType(), controller.FirmwareVersion, controller.GetVoltage(), KinematicMachineSelectionMode.Default)
                .CreateKinematicMachine(ObjectStore, kinematicMachine.GetOriginalName());
            // Left is the project machine and right is the catalog variant. No Title is set, so
            // the dialog falls back to the default title.
            var commandParameterForCompare = new CompareKinematicCommandParameter{Left = kinematicMachine,Right = rightKinematicMachine};
            CompareAndShowDiffDialog(commandParameterForCompare);
        }

        private void CompareAndShowDiffDialog(CompareKinematicCommandParameter parameter)
        {
            // The compare runs with grouped access-rights handling and shows progress in both the
            // application and a dialog. On error the message is written to the trace log and shown
            // to the user, and no dialog opens.
            var compareResult = Compare(parameter.Left, parameter.Right, AccessRightsHandling.GroupBy, ProgressTypes.Application | ProgressTypes.Dialog);
            if (compareResult.Error == null)
                ShowDiffDialog(compareResult.Result, parameter.Title);
            else
            {
                TraceLogger.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.ErrorDuringCompare, compareResult.Error.Message));
                MessageLoggerExtensions.WriteDiffError(() => Resources.ErrorDuringCompare, compareResult.Error.Message);
            }
        }

        private void DragAndDropKinematicMachineCompare(CompareKinematicCommandParameter parameter)
        {
            if (parameter.Right == null || parameter.Left == null)
                return;
            if (!HasFirmwareVersion(parameter.Left, true))
            {
                MessageLoggerExtensions.WriteDiffError(() => Resources.ControllerFirmwareVersionNotSet, parameter.Left.Controller);
                return;
            }

            CompareAndShowDiffDialog(parameter);
        }

        private void ShowDiffDialog(IComparisonResult result, string title = null)
        {
            var filepath = ObjectStore.GetMergeProtocolDirectory();
            var diffControlViewModel = DiffControlViewModelFactory.CreateDiffControlViewModelForKinematicMachineCompare(result, UseExpertView());

            var diffDialogViewModel = new DiffDialogViewModel(filepath, CompareService, ObjectStore) { DiffControlViewModel = diffControlViewModel, DialogState = DialogState.Compare };

            // The dialog view model is disposed when this block ends, so the merge options must be
            // read inside it.
            using (diffDialogViewModel)
            {
                TheApplication.ShowWpfDialog(new DiffDialog(diffDialogViewModel) { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner, Title = string.IsNullOrEmpty(title) ? Resources.CompareKinematicMachineDialogTitle : title });
                // True only when the merge view model and its options both exist and
                // SaveSolutionAfterMerge is set.
                Changed = diffDialogViewModel.MergeControlViewModel != null && diffDialogViewModel.MergeControlViewModel.MergeOptions != null && diffDialogViewModel.MergeControlViewModel.MergeOptions.SaveSolutionAfterMerge;
            }

            // While a transaction is active the save is skipped and Changed stays true. Otherwise
            // pending transactions are cleared before the solution is saved.
            if (Changed && !ObjectStore.CurrentTransactionDomain.IsTransactionActive)
            {
                ObjectStore.CurrentTransactionDomain.ClearTransactions();
                ObjectStore.Solution.Save();
                Changed = false;
            }
        }
    }
}
