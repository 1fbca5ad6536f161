/*
 * Profinet port view model contract that adds a way to set whether the port is enabled and a
 * tooltip text.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.ViewModel.Port;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface IProfinetCommunicationPortViewModel : IProfinetPortViewModel
    {
        void SetIsEnabled(bool isEnabled);

        string ToolTip { get; }
    }
}
