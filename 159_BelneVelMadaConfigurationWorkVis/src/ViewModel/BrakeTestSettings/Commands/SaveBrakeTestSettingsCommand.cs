using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Tracing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings.Commands
{
    /// <summary>
    /// Holding the data for the save brake test settings command.
    /// </summary>
    public class SaveBrakeTestSettingsCommand : ParameterlessCommandBase
    {
        private readonly BrakeTestSettingsEditorViewModel brakeTestSettingsEditorViewModel;
        private readonly IMadaLogger logger;
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveBrakeTestSettingsCommand" /> class.
        /// </summary>
        /// <param name="objectStore">Object store to get a transaction from.</param>
        /// <param name="logger">Logger to log errors.</param>
        /// <param name="brakeTestSettingsEditorViewModel">The brakeTestSettingsEditorViewModel.</param>
        public SaveBrakeTestSettingsCommand(IObjectStore objectStore, IMadaLogger logger, BrakeTestSettingsEditorViewModel brakeTestSettingsEditorViewModel)
        {
            this.brakeTestSettingsEditorViewModel = brakeTestSettingsEditorViewModel;
            this.logger = logger;
            this.objectStore = objectStore;
        }

        /// <summary>
        /// Checks whether the command can be executed.
        /// </summary>
        /// <returns>True if the command can be executed, otherwise false.</returns>
        public override bool CanExecute()
        {
            // Only the view model and the object store are checked. Execute also dereferences the
            // logger and the view model's DeviceController.
            return brakeTestSettingsEditorViewModel != null && objectStore != null;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void Execute()
        {
            var kinematicNodes = brakeTestSettingsEditorViewModel.KinematicNodes;
            var deviceController = brakeTestSettingsEditorViewModel.DeviceController;
            var isBrakeTestActive = brakeTestSettingsEditorViewModel.IsBrakeTestActive;
            var testCycleTime = brakeTestSettingsEditorViewModel.TestCycleTime;

            // Every property write happens inside this one transaction. EndUpdate is reached only
            // when no step threw.
            using (var trans = new OsTrans(objectStore, "Saving brake Test settings"))
            {
                try
                {
                    // The order is global switch, then per-axis flags, then cycle time. All of
                    // them run before the checksum bookkeeping below.
                    SetBrakeTestGlobally(deviceController, isBrakeTestActive);
                    SetBrakeTestValuesOnKinematicNodes(kinematicNodes);
                    SetCycleTime(deviceController, testCycleTime);

                    // IsDirty and SavedChecksum change on the view model before EndUpdate. If a
                    // later step throws, these changes are not reverted.
                    brakeTestSettingsEditorViewModel.IsDirty = false;
                    SetCheckSum();

                    brakeTestSettingsEditorViewModel.UpdateChecksumChanged();

                    // Every adapter is saved, dirty or not. This runs after the per-axis flags
                    // were written and still inside the transaction.
                    foreach (var kinematicNodeAdapter in brakeTestSettingsEditorViewModel.KinematicNodes)
                    {
                        kinematicNodeAdapter.Save();
                    }

                    trans.EndUpdate();
                }
                catch (Exception exception)
                {
                    // Only the message is logged. The bare throw rethrows with the original stack
                    // trace, and the using block disposes the transaction without EndUpdate.
                    logger.Error($"Error during saving of brake test settings: {exception.Message}");
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets BrakeTestEnabled to true/false within the global BrakeTestSettings.
        /// </summary>
        /// <param name="deviceController">The deviceController which holds the global BrakeTestSettings.</param>
        /// <param name="isBrakeTestEnabled">The BrakeTestEnable value to be set.</param>
        private static void SetBrakeTestGlobally(IDeviceController deviceController, bool isBrakeTestEnabled)
        {
            deviceController.PropertiesRoot.SetValue("BrakeTestSettings/BrakeTestEnabled", isBrakeTestEnabled);
        }

        /// <summary>
        /// Sets the value of BrakeTestActivated.
        /// </summary>
        /// <param name="kinematicNodeAdapters">The KinematicNodeAdapters.</param>
        private static void SetBrakeTestValuesOnKinematicNodes(IEnumerable<KinematicNodeAdapter> kinematicNodeAdapters)
        {
            // Only adapters that are dirty and have an enabled checkbox are written. All other
            // axes keep their stored value.
            foreach (var kinematicNodeAdapter in kinematicNodeAdapters.Where(kna => kna.IsDirty))
            {
                if (kinematicNodeAdapter.IsCheckboxEnabled)
                {
                    var kinematicNode = kinematicNodeAdapter.KinematicNode;
                    var isActive = kinematicNodeAdapter.IsBrakeTestEnabled;
                    // This path must match the one KinematicNodeAdapterCreator reads when building
                    // adapters.
                    kinematicNode.PropertiesRoot.SetValue("Mada/Krc/BrakeTestActivated", isActive);
                }
            }
        }

        /// <summary>
        /// Sets the BrakeTestCycleTime.
        /// </summary>
        /// <param name="deviceController">The device controller whose cycle time is to be set.</param>
        /// <param name="cycleTime">The new cycle time.</param>
        private static void SetCycleTime(IDeviceController deviceController, double cycleTime)
        {
            deviceController.PropertiesRoot.SetValue("BrakeTestSettings/TestCycleTime", cycleTime);
        }

        /// <summary>
        /// Calculates and sets the checksum after BrakeTestSettings are (hopefully)
        /// written to the object store without an error.
        /// </summary>
        private void SetCheckSum()
        {
            // A null checksum leaves SavedChecksum untouched. An equal checksum skips the
            // assignment.
            if ((brakeTestSettingsEditorViewModel.Checksum != null)
                && brakeTestSettingsEditorViewModel.Checksum != brakeTestSettingsEditorViewModel.SavedChecksum)
            {
                brakeTestSettingsEditorViewModel.SavedChecksum = brakeTestSettingsEditorViewModel.Checksum;
            }
        }
    }
}
