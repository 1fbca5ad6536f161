/*
 * Holds the brake test settings of one controller and tracks whether they differ from the saved
 * state by comparing checksums. Every change to the activation flag or the cycle time recomputes
 * the checksum. The recomputation folds the per-axis enabled flags of KinematicNodes and the two
 * settings through the checksum calculator. IsDirty is derived only from Checksum versus
 * SavedChecksum, and a change of IsDirty raises IsDirtyChanged. Saving goes through the save
 * command, which receives this view model. Checksum stays null until UpdateChecksum is first
 * called.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.Common.ViewModel;
using BelneVel.MadaConfiguration.BrakeTestChecksum;
using BelneVel.MadaConfiguration.Tracing;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings.Commands;

namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel.BrakeTestSettings
{
    /// <summary>Brake test settings of one controller; dirty while the current checksum differs from the saved one.</summary>
    public class BrakeTestSettingsEditorViewModel : PropertyChangedNotifier, BelneVel.CoreUtil.Windows.ICanSave
    {
        private readonly IChecksumCalculator checksumCalculator;
        private readonly SaveBrakeTestSettingsCommand saveCommand;
        private bool isDirty;
        private bool isBrakeTestActive;
        private double testCycleTime;

        public BrakeTestSettingsEditorViewModel(IDeviceController deviceController, IDeviceControllerServices deviceControllerServices,
            IObjectStore objectStore, IChecksumCalculator checksumCalculator, WorkVisualEnvironmentContext environmentContext,
            IMadaLogger logger, double testCycleTime, bool isBrakeTestActive)
        {
            DeviceController = deviceController;
            DeviceControllerServices = deviceControllerServices;
            this.checksumCalculator = checksumCalculator;
            EnvironmentContext = environmentContext;
            this.testCycleTime = testCycleTime;
            this.isBrakeTestActive = isBrakeTestActive;
            // The command gets this instance so it can read the settings it saves.
            saveCommand = new SaveBrakeTestSettingsCommand(objectStore, logger, this);
        }

        public event EventHandler IsDirtyChanged;

        public IDeviceController DeviceController { get; }

        public IDeviceControllerServices DeviceControllerServices { get; }

        public WorkVisualEnvironmentContext EnvironmentContext { get; }

        public ObservableCollection<KinematicNodeAdapter> KinematicNodes { get; } = new ObservableCollection<KinematicNodeAdapter>();

        public SaveBrakeTestSettingsCommand SaveCommand => saveCommand;

        public string Checksum { get; private set; }

        /// <summary>
        /// Set from outside, typically after loading or saving; UpdateChecksum must run afterwards
        /// for IsDirty to reflect a new value.
        /// </summary>
        public string SavedChecksum { get; set; }

        public bool IsBrakeTestActive
        {
            get => isBrakeTestActive;
            // There is no equality check, so every assignment recomputes the checksum and may
            // change IsDirty, even when the value is the same.
            set { isBrakeTestActive = value; FirePropertyChanged(nameof(IsBrakeTestActive)); UpdateChecksum(); }
        }

        public double TestCycleTime
        {
            get => testCycleTime;
            set { testCycleTime = value; FirePropertyChanged(nameof(TestCycleTime)); UpdateChecksum(); }
        }

        public bool IsDirty
        {
            get => isDirty;
            set
            {
                // Guards against raising IsDirtyChanged when the state does not actually change.
                if (isDirty == value)
                {
                    return;
                }

                isDirty = value;
                FirePropertyChanged(nameof(IsDirty));
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Save()
        {
            // Does nothing when the command cannot run, so callers get no error in that case.
            if (saveCommand.CanExecute())
            {
                saveCommand.Execute();
            }
        }

        public void UpdateChecksum()
        {
            // Axes are ordered by machine index before the map is built; ToDictionary throws if
            // two rows share the same KinematicNode.
            var activated = KinematicNodes.OrderBy(x => x.KinematicMachineIndex).ToDictionary(x => x.KinematicNode, x => x.IsBrakeTestEnabled);
            var axesValue = checksumCalculator.CalculateActivatedAxesValue(activated, EnvironmentContext);
            Checksum = checksumCalculator.CalculateBrakeTestChecksum(isBrakeTestActive, axesValue, testCycleTime);
            UpdateChecksumChanged();
            // Example: with no saved checksum (null), any computed checksum makes the editor
            // dirty; once SavedChecksum equals Checksum it is clean again.
            IsDirty = Checksum != SavedChecksum;
        }

        public void UpdateChecksumChanged()
        {
            // Both names are raised together so views of the current and the saved checksum
            // refresh in one step.
            FirePropertyChanged(nameof(Checksum), nameof(SavedChecksum));
        }
    }
}
