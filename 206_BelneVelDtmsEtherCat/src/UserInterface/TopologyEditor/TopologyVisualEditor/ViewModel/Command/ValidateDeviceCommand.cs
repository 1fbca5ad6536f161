/*
 * Validates one configured EtherCAT device against every configured device in its topology, then
 * replaces the device's alarms with the validator's errors.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis;
using System.Linq;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Command
{
    public class ValidateDeviceCommand
    {
        private readonly RelayCommand command;
        private readonly IEtherCatConfiguredDeviceViewModel device;

        public ValidateDeviceCommand(IEtherCatConfiguredDeviceViewModel device)
        {
            this.device = device;
            command = new RelayCommand(ExecuteMethod);
        }

        public void Execute()
        {
            command.Execute(null);
        }

        private void ExecuteMethod(object? obj)
        {
            // The list holds only configured device view models. It is null if the device has no
            // topology editor, catalog or device list, and the validator then receives null.
            var allAvailableDevices = device.TopologyEditorViewModel?.DevicesCatalog?.AllAvailableDevices?.Where((deviceViewModel) => deviceViewModel is IEtherCatConfiguredDeviceViewModel).Cast<IEtherCatConfiguredDeviceViewModel>().ToList();

            var deviceViewModelValidator = new EtherCatConfiguredDeviceViewModelValidator(device, allAvailableDevices);
            var errors = deviceViewModelValidator.GetErrors();

            // The old alarms are cleared before the new errors are added, so stale errors from an
            // earlier run do not remain. UpdateAlarms then runs on the final list.
            device.Alarms.Clear();
            errors.ForEach((deviceAlarmViewModel) => { device.Alarms.Add(deviceAlarmViewModel); });
            device.UpdateAlarms();
        }
    }
}
