/*
 * Checks one configured EtherCAT device for addressing and clock problems and returns them as
 * alarm view models. GetErrors runs four checks in a fixed order and concatenates their lists:
 * missing address, missing alias, address equal to alias, then comparisons with the other devices.
 * The device itself is skipped in the comparison by reference. Zero means unset for both address
 * and alias, so zero never counts as a match.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{
    public class EtherCatConfiguredDeviceViewModelValidator
    {
        /// <summary>
        /// Not copied; it is enumerated again each time GetErrors runs.
        /// </summary>
        private readonly IEnumerable<IEtherCatConfiguredDeviceViewModel> availableDevices;
        private readonly IEtherCatConfiguredDeviceViewModel deviceViewModel;

        public EtherCatConfiguredDeviceViewModelValidator(IEtherCatConfiguredDeviceViewModel deviceViewModel, IEnumerable<IEtherCatConfiguredDeviceViewModel> availableDevices)
        {
            this.deviceViewModel = deviceViewModel;
            this.availableDevices = availableDevices;
        }

        public IEnumerable<IEtherCatDeviceAlarmViewModel> GetErrors()
        {
            var errors = new List<IEtherCatDeviceAlarmViewModel>();
            errors.AddRange(CheckIfNoAddress());
            errors.AddRange(CheckIfNoAlias());
            errors.AddRange(CheckIfAddressAndAliasEqual());
            errors.AddRange(CheckDeviceAgainstOtherDevices());
            return errors;
        }

        private IEnumerable<IEtherCatDeviceAlarmViewModel> CheckIfAddressAndAliasEqual()
        {
            var errors = new List<IEtherCatDeviceAlarmViewModel>();

            // Example: address 5 and alias 5 raise DuplicateAddress with 5 as the format argument.
            // Address 0 and alias 0 raise nothing here, since CheckIfNoAddress reports a zero
            // address.
            if (deviceViewModel.DisplayStationNameAsAddress == deviceViewModel.Alias && deviceViewModel.DisplayStationNameAsAddress != 0)
                errors.Add(new EtherCatDeviceAlarmViewModel(deviceViewModel, EtherCatMessage.DuplicateAddress, deviceViewModel.DisplayStationNameAsAddress));

            return errors;
        }

        private IEnumerable<IEtherCatDeviceAlarmViewModel> CheckIfNoAlias()
        {
            var errors = new List<IEtherCatDeviceAlarmViewModel>();

            if (deviceViewModel.Alias == 0)
            {
                // The device counts as connected only when some port is an EtherCAT port named "A"
                // that has an offline partner. A null AvailablePorts yields null here and so
                // counts as not connected.
                var deviceNotConnected = deviceViewModel.AvailablePorts?.FirstOrDefault(x =>  x.PortIdentification is IEtherCatPortIdentification eco && eco.PortData.Name == "A" && x.PartnerPortOffline != null) == null;

                // A missing alias is therefore an error on an unconnected device or a
                // disconnectable one. A connected device that is not disconnectable may go without
                // an alias.
                if(deviceNotConnected || deviceViewModel.Disconnectable)
                    errors.Add(new EtherCatDeviceAlarmViewModel(deviceViewModel, EtherCatMessage.NoAlias));
            }

            return errors;
        }

        private IEnumerable<IEtherCatDeviceAlarmViewModel> CheckIfNoAddress()
        {
            var errors = new List<IEtherCatDeviceAlarmViewModel>();

            if (deviceViewModel.DisplayStationNameAsAddress == 0)
                errors.Add(new EtherCatDeviceAlarmViewModel(deviceViewModel, EtherCatMessage.NoAddress));

            return errors;
        }

        private IEnumerable<IEtherCatDeviceAlarmViewModel> CheckDeviceAgainstOtherDevices()
        {
            var result = new List<IEtherCatDeviceAlarmViewModel>();
            availableDevices.Where(device => device != deviceViewModel).ForEach(device =>
            {
                if (IsDuplicateAddressForDevice(device))
                    result.Add(new EtherCatDeviceAlarmViewModel(deviceViewModel, EtherCatMessage.DuplicateAddress, device.DisplayStationNameAsAddress));

                // When both devices are reference clocks, this device gets one alarm per such
                // other device, carrying that device's address.
                if (deviceViewModel.IsReferenceClock && device.IsReferenceClock)
                    result.Add(new EtherCatDeviceAlarmViewModel(deviceViewModel, EtherCatMessage.DuplicateMasterClock, device.DisplayStationNameAsAddress));

                if (deviceViewModel.IsReferenceClock && !deviceViewModel.SupportsDistributedClock)
                    result.Add(new EtherCatDeviceAlarmViewModel(deviceViewModel, EtherCatMessage.DcNotSupported));
            });

            return result;
        }

        private bool IsDuplicateAddressForDevice(IEtherCatConfiguredDeviceViewModel device)
        {
            // Any overlap between this device's address or alias and the other's address or alias
            // counts, with zeros ignored. For example, this alias 7 against the other's address 7
            // is a duplicate, and the alarm reports the other's address.
            return (device.DisplayStationNameAsAddress != 0 && deviceViewModel.DisplayStationNameAsAddress == device.DisplayStationNameAsAddress) ||
                   (device.Alias != 0 && deviceViewModel.DisplayStationNameAsAddress == device.Alias) ||
                   (deviceViewModel.Alias != 0 && deviceViewModel.Alias == device.DisplayStationNameAsAddress) ||
                   (deviceViewModel.Alias != 0 && deviceViewModel.Alias == device.Alias);
        }
    }
}
