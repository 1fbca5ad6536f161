/*
 * Extends the shared device-port view model with the port's label and name data.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IEtherCatConfiguredPortViewModel : IDevicePortViewModel
    {
        IPortData PortData { get; }
    }
}
