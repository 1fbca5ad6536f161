/*
 * Gathers what a view needs to draw a device: image size, background brush, display name and one
 * port wrapper for each of four sides. GetPinDirectionForPort answers which pin direction a given
 * port view model has.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.LayoutCalculator;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;
using System.Windows.Media;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IEtherCatDeviceViewModelForUi
    {
        int ImageHeight { get; }
        int ImageWidth { get; }
        SolidColorBrush BackgroundColor { get; }
        string DisplayName { get; }
        IDevicePortVmForUi TopPort { get; }
        IDevicePortVmForUi BottomPort { get; }
        IDevicePortVmForUi LeftPort { get; }
        IDevicePortVmForUi RightPort { get; }

        PinDirection GetPinDirectionForPort(IDevicePortViewModel port);
    }
}
