/*
 * Links an offline connection between two device ports to the configured EtherCAT device that owns
 * the port named "A" on either end. The constructor resolves that device once and stores it in a
 * settable property. It checks the source port first and falls back to the target port.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.ConnectionsSynchronizer
{
    public class EtherCatOfflineConnectionViewModel : OfflineConnectionViewModel
    {
        public EtherCatOfflineConnectionViewModel(IDevicePortViewModel portFrom, IDevicePortViewModel portTo) : base(portFrom, portTo)
        {
            ConfiguredDeviceViewModel = GetDeviceViewModel();
        }

        public IEtherCatConfiguredDeviceViewModel ConfiguredDeviceViewModel { get; set; }

        private static IEtherCatConfiguredDeviceViewModel GetDeviceForPort(IDevicePortViewModel port)
        {
            // Only an EtherCAT configured port named "A" identifies the device. A port of another
            // type or name yields null, so if neither end matches, the property stays null.
            if (port is IEtherCatConfiguredPortViewModel portVm && portVm.PortData.Name == "A")
                return portVm.OwnerDevice as IEtherCatConfiguredDeviceViewModel;

            return null;
        }

        private IEtherCatConfiguredDeviceViewModel GetDeviceViewModel()
        {
            return GetDeviceForPort(PortFrom) ?? GetDeviceForPort(PortTo);
        }

    }
}
