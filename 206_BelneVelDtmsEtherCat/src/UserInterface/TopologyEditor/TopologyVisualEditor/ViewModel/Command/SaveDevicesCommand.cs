/*
 * Copies each configured EtherCAT device's editor state back into its DTM parameters and asks the
 * DTM to save them. Execute runs the wrapped RelayCommand, which walks every device in the catalog
 * and skips those that are not IEtherCatConfiguredDeviceViewModel. For each remaining device it
 * writes the upstream link, alias, station name, reference clock flag and disconnectable flag into
 * the identity. It then pushes the parameters with EtherCatDevice.Update, reads them back from the
 * DTM, and sends a save request.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.Dtms.EtherCat.DeviceModel;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using System.Linq;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Command
{
    public class SaveDevicesCommand
    {
        private readonly RelayCommand command;
        private readonly IEtherCatDeviceViewModelsCatalog etherCatDeviceViewModelsCatalog;

        public SaveDevicesCommand(IEtherCatDeviceViewModelsCatalog etherCatDeviceViewModelsCatalog)
        {
            this.etherCatDeviceViewModelsCatalog = etherCatDeviceViewModelsCatalog;
            command = new RelayCommand(ExecuteMethod);
        }

        public void Execute()
        {
            command.Execute(null);
        }

        private void ExecuteMethod(object? obj)
        {
            etherCatDeviceViewModelsCatalog.AllAvailableDevices.ForEach((IDeviceViewModel<IDevicePortViewModel> device) =>
            {
                if (device is not IEtherCatConfiguredDeviceViewModel etherCatDeviceVm)
                {
                    return;
                }

                EtherCAT etherCatParameters = etherCatDeviceVm.DtmParameters.GetEtherCatParameters();
                EtherCATDeviceIdentity etherCATDeviceIdentity = etherCatParameters.EtherCATDeviceIdentity;

                SetPreviousPort(etherCatDeviceVm, etherCATDeviceIdentity);

                etherCATDeviceIdentity.alias = etherCatDeviceVm.Alias;
                etherCATDeviceIdentity.fdt_busAddress = etherCatDeviceVm.DisplayStationName;
                // The reference clock flag is written only when the parameters already contain a
                // DistributedClock section; otherwise the view model's IsReferenceClock value is
                // not stored.
                if (etherCatParameters.DistributedClock != null)
                {
                    etherCatParameters.DistributedClock.referenceClock = etherCatDeviceVm.IsReferenceClock;
                }
                etherCATDeviceIdentity.disconnectable = etherCatDeviceVm.Disconnectable;
                EtherCatDevice.Update(etherCatDeviceVm.DeviceDtm, etherCatDeviceVm.DtmParameters, etherCatDeviceVm.DeviceDtm.DtmMessageNotifier);
                // The view model's parameters are replaced by a fresh read from the DTM after
                // Update, so later edits start from what the DTM now holds rather than from the
                // object just written.
                etherCatDeviceVm.DtmParameters = FdtHelper.GetParameters(etherCatDeviceVm.DeviceDtm);
                etherCatDeviceVm.DeviceDtm.SaveRequest.Notify();
            });
        }

        /// <summary>
        /// Derives the identity's PreviousPort from the device's port named "A", using the owner
        /// device and port name of that port's offline partner.
        /// </summary>
        private static void SetPreviousPort(IEtherCatConfiguredDeviceViewModel etherCatDeviceVm, EtherCATDeviceIdentity identity)
        {
            string? partnerTag = null;
            string? partnerPort = null;
            if (etherCatDeviceVm.AvailablePorts.Any())
            {
                var port = etherCatDeviceVm.AvailablePorts.FirstOrDefault((x) => ((IEtherCatPortIdentification)x.PortIdentification).PortData.Name == "A");
                if (port?.PartnerPortOffline != null)
                {
                    partnerTag = ((IDevicePortViewModel)port.PartnerPortOffline).OwnerDevice.SystemTag;
                    partnerPort = ((IEtherCatPortIdentification)port.PartnerPortOffline.PortIdentification).PortData.Name;
                }
            }

            // PreviousPort becomes null when the device has no ports, no port "A", no offline
            // partner, or a partner owner with an empty system tag. For example, partner tag "X"
            // on port "B" yields fdt_systemTag "X" and port "B".ToPort().
            identity.PreviousPort = !string.IsNullOrEmpty(partnerTag) ? new PreviousPort { fdt_systemTag = partnerTag, port = partnerPort.ToPort() } : null;
        }

    }
}
