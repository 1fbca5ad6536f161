/*
 * Forwards the refresh message to the synchronous Handle overload and returns a completed task;
 * the cancellation token is ignored.
 */
using System.Threading;
using System.Threading.Tasks;

namespace UX.LanviTix.ProcessLayer.kLibModules.SettingsUi
{
    partial class KLibSettingsPropertyUiHandler
    {
        // Caliburn.Micro 5 delivers published messages through HandleAsync.
        public Task HandleAsync(KLibSettingsRefreshMessage message, CancellationToken cancellationToken)
        {
            Handle(message);
            return Task.CompletedTask;
        }
    }
}
