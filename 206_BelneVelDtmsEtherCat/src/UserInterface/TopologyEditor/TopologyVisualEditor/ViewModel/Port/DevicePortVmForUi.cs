/*
 * Pairs a port view model, which may be null, with the side of the device it sits on, and turns
 * that side into the name of a connection anchor spot.
 */
using BelneVel.CoreUtil.Windows;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.LayoutCalculator;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    public class DevicePortVmForUi : NotifyPropertyChanged, IDevicePortVmForUi
    {
        private readonly PinDirection pinDirection;

        public DevicePortVmForUi(IDevicePortViewModel portVm, PinDirection pinDirection)
        {
            PortVm = portVm;
            this.pinDirection = pinDirection;
        }

        public IDevicePortViewModel PortVm { get; }

        public string NodeFromSpot
        {
            get
            {
                // Each side maps to the middle spot of that edge, for example Left gives
                // "MiddleLeft"; any other direction value gives null.
                switch (pinDirection)
                {
                    case PinDirection.Top:
                        return "MiddleTop";
                    case PinDirection.Right:
                        return "MiddleRight";
                    case PinDirection.Bottom:
                        return "MiddleBottom";
                    case PinDirection.Left:
                        return "MiddleLeft";
                    default:
                        return null;
                }
            }
        }
    }
}
