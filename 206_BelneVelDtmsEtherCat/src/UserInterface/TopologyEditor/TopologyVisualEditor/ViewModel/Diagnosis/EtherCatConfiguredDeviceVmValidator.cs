/*
 * Validates a configured device through its view model, which exposes live port objects. Both
 * rules it supplies work from those ports rather than from the communication DTM. The base is
 * given a null communication DTM, so the previous-port check here replaces the base version.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Diagnosis
{

    using FDTEtherCATParameterSchema;

    public class EtherCatConfiguredDeviceVmValidator : EtherCatConfiguredDeviceValidatorBase
    {
        public EtherCatConfiguredDeviceVmValidator(IEnumerable<IEtherCatParameterProvider> availableDeviceProviders, IEtherCatParameterProvider provider) : base(null, availableDeviceProviders, provider)
        {
        }

        protected override IEnumerable<IEtherCatDeviceAlarm> CheckIfNoAlias()
        {
            if (Provider.Alias == 0)
            {
                // A null AvailablePorts makes the whole lookup null, so the alarm is raised.
                // Otherwise it is raised when no port named "A" has a PartnerPortOffline set, or
                // when the device is disconnectable.
                if (Provider.AvailablePorts?.FirstOrDefault(x => (x.PortIdentification as IEtherCatPortIdentification)?.PortData.Name == "A" && x.PartnerPortOffline != null) == null ||
                    Provider.Disconnectable)                
                {
                    yield return new EtherCatDeviceAlarm(EtherCatMessage.NoAlias);            
                }
            }
        }

        protected override IEnumerable<IEtherCatDeviceAlarm> IsPreviousPortConnectedToInvalidPort()
        {
            var previousPort = Provider.PreviousPort;
            var selectedDevice = AvailableDeviceProviders.FirstOrDefault(x => previousPort != null && x.SystemTag == previousPort.fdt_systemTag);
            // Holds true when the upstream device has a port whose name matches previousPort.port,
            // ignoring case. It is null when there is no previous port, no matching device, or no
            // port list, and then no alarm is raised. For example, a device with ports "A" and "B"
            // and a previous port "C" gives false, which raises NotExpectedPort.
            bool? differentPort = selectedDevice?.AvailablePorts?.Any(x => (x.PortIdentification as IEtherCatPortIdentification)?.PortData.Name?.Equals(previousPort.port.ToString(), System.StringComparison.InvariantCultureIgnoreCase) ?? false);

            if (differentPort.HasValue && differentPort == false)
            {
                yield return new EtherCatDeviceAlarm(EtherCatMessage.NotExpectedPort, new object[] { selectedDevice.EtherCatAddress, previousPort.port.ToString() });
            }
        }
    }
}
