/*
 * Lets a virtual device find the given virtual port view model and remove it from its ports.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface IVirtualDeviceViewModel
    {
        void FindAndRemovePort(VirtualPortViewModel virtualPortViewModel);
    }
}
