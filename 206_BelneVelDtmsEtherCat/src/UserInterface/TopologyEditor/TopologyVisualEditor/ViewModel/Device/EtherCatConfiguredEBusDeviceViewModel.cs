/*
 * Differs from the configured EtherCAT device view model only in its background. It passes every
 * constructor argument to the base class unchanged and overrides the brush so this device kind
 * shows light cyan.
 */
using System.Windows;
using System.Windows.Media;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device
{
    public class EtherCatConfiguredEBusDeviceViewModel : EtherCatConfiguredDeviceViewModel
    {
        public EtherCatConfiguredEBusDeviceViewModel(INamedDeviceDtm deviceDtm, ITopologyEditorViewModel topologyEditorViewModel, IPortDetector portDetector) : base(deviceDtm, topologyEditorViewModel, portDetector)
        {
        }

        public override SolidColorBrush BackgroundColor
        {
            get
            {
                // A new brush is created on every get, so two reads never return the same
                // instance.
                return new SolidColorBrush(Colors.LightCyan);
            }
        }
    }
}
