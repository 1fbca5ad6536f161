/*
 * Extends the topology editor view model with commands to apply and to refresh the online
 * configuration, a synchronizer for changes to online connections, and an awaitable GoOnlineAsync.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
    public interface IProfinetTopologyEditorViewModel : ITopologyEditorViewModel
    {
        ICommand ApplyOnlineConfigCommand { get; }
        IPortConnectionsSynchronizer OnlineConnectionsChangedNotifier { get; }
        ICommand RefreshOnlineConfigCommand { get; }
        Task GoOnlineAsync();
    }
}
