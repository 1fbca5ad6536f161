/*
 * Creates the machine picked in the selection view model in the object store, compares it and
 * switches the dialog to its compare state. CanExecute requires a selected machine with product
 * information, no running progress, and an actual kinematic machine with a controller and a
 * matching variant. Execute builds the machine for that variant, runs the injected compare
 * delegate on it and wraps the result in a new diff control view model. GetVariant looks up the
 * variant by the actual controller's generation, firmware type, firmware version and supply
 * voltage.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Diff.DataContracts;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class ShowCompareResultControlCommand : CommandBase
    {
        private readonly DiffDialogViewModel diffDialogViewModel;
        /// <summary>
        /// Performs the comparison for the created machine.
        /// </summary>
        private readonly Func<IKinematicMachine, IComparisonResult> execute;
        /// <summary>
        /// May be null, which counts as expert view on.
        /// </summary>
        private readonly Func<bool> useExpertView;
        private readonly Syritia.ObjectStore.IObjectStore objectStore;

        public ShowCompareResultControlCommand(DiffDialogViewModel diffDialogViewModel,
            Func<IKinematicMachine, IComparisonResult> execute, Func<bool> useExpertView,
            Syritia.ObjectStore.IObjectStore objectStore)
        {
            this.execute = execute;
            this.useExpertView = useExpertView;
            this.diffDialogViewModel = diffDialogViewModel;
            if (objectStore == null)
                throw new ArgumentNullException(nameof(objectStore));
            this.objectStore = objectStore;
        }

        public override bool CanExecute(object parameter)
        {
            var viewModel = diffDialogViewModel.SelectionControlViewModel;

            IKinematicMachineReference selectedMachine = viewModel?.SelectedMachine;
            IKinematicMachine kinematicMachine = viewModel?.ActualKinematicMachine;

            // The axis check applies only while DialogState is still default(DialogState) and is
            // skipped in any other state. Example: in the default state, a selected machine with 6
            // axes against an actual machine with 5 kinematic nodes is refused.
            var isApplicableMachine = viewModel != null
                                      && selectedMachine?.ProductInformation != null
                                      && !diffDialogViewModel.ProgressIsRunning
                                      && kinematicMachine != null
                                      && (diffDialogViewModel.DialogState != default(DialogState)
                                          || kinematicMachine.KinematicNodes.Count == selectedMachine.ProductInformation.AxesCount);
            // Controller is checked before GetVariant, which throws on a null controller.
            return isApplicableMachine
                   && kinematicMachine.Controller != null
                   && GetVariant(selectedMachine, kinematicMachine) != null;
        }

        public override void Execute(object parameter)
        {
            try
            {
                diffDialogViewModel.ProgressIsRunning = true;
                // Any other parameter type only sets and resets the progress flag.
                var machineReference = parameter as IKinematicMachineReference;
                if (machineReference != null)
                {
                    var variant = GetVariant(machineReference, diffDialogViewModel.SelectionControlViewModel.ActualKinematicMachine) ?? throw new InvalidOperationException("Could not find variant for machine");
                    var kinematicMachine = variant.CreateKinematicMachine(objectStore);
                    var comparisonresult = execute(kinematicMachine);

                    diffDialogViewModel.DiffControlViewModel = DiffControlViewModelFactory.CreateDiffControlViewModelForKinematicMachineCompare(
                        comparisonresult, 
                        useExpertView == null || useExpertView());
                    diffDialogViewModel.DialogState = DialogState.Compare;
                }
            }
            finally
            {
                // Reset in finally so that a failed lookup or comparison does not leave the dialog
                // marked as busy.
                diffDialogViewModel.ProgressIsRunning = false;
            }
        }

        private IKinematicMachineVariantReference GetVariant(
            IKinematicMachineReference machineReference,
            IKinematicMachine kinematicMachine)
        {
            var controller = kinematicMachine?.Controller;
            if (controller == null)
                throw new NotSupportedException("DeviceController not given, but required!");

            var controllerGeneration = controller.GetControllerGenerationType();
            var controllerFirmwareType = controller.GetControllerFirmwareType();
            var firmwareVersion = controller.FirmwareVersion;
            var supplyVoltage = controller.GetVoltage();

            return machineReference.GetVariant(controllerGeneration,
                controllerFirmwareType, firmwareVersion, supplyVoltage);
        }
    }
}
