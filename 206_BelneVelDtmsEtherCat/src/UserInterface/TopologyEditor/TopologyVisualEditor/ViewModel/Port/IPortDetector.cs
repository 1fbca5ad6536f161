/*
 * Picks the port for a pin direction from a configured-port collection; CalcPortPositionDict has
 * no inputs or result, so it updates implementer state.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.LayoutCalculator;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    public interface IPortDetector
    {
        void CalcPortPositionDict();

        IDevicePortViewModel GetPortForPosition (IPortsCollection<IConfiguredPortViewModel> availablePorts, PinDirection portPosition);
    }
}
