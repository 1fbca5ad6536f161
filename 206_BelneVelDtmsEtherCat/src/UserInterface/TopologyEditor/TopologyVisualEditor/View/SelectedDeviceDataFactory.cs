/*
 * Picks the property-grid data object for a selected device by the runtime type of the view model
 * it was given. Communication devices and configured devices each get their own wrapper.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.View
{
    public class SelectedDeviceDataFactory
    {
        [NotNull] private readonly IDeviceDtmViewModel<IDevicePortViewModel> deviceDtmViewModel;

        public SelectedDeviceDataFactory(IDeviceDtmViewModel<IDevicePortViewModel> deviceDtmViewModel)
        {
            this.deviceDtmViewModel = deviceDtmViewModel;
        }

        public ISelectedDeviceData CreateSelectedDeviceData()
        {
            // The view model is tested against each concrete type in turn and cast to the first
            // one it matches.
            if (deviceDtmViewModel is EtherCatCommunicationDeviceViewModel)
            {
                return
                    new SelectedDeviceDataForCommunicationDeviceData(
                        deviceDtmViewModel as EtherCatCommunicationDeviceViewModel);
            }
            if (deviceDtmViewModel is EtherCatConfiguredDeviceViewModel)
            {
                return
                    new SelectedDeviceDataForConfiguredDeviceData(
                        deviceDtmViewModel as EtherCatConfiguredDeviceViewModel);
            }
            // Any other view-model type, including a null one, yields null, which callers must
            // handle.
            return null;
        }
    }
}
