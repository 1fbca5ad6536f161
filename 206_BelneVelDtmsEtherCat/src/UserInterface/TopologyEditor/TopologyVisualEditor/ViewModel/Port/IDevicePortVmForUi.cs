/*
 * Wraps a device port view model together with a NodeFromSpot string for UI use.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    public interface IDevicePortVmForUi
    {
        IDevicePortViewModel PortVm { get; }
        string NodeFromSpot { get; }
    }
}
