/*
 * Connections manager with a left and a right connection site, either of which can be replaced by
 * panel position.
 */
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IMainConnectionManager : IConnectionsManager
    {
        IConnectionSite ProviderLeft { get; }
        IConnectionSite ProviderRight { get; }

        void UpdateProvider(PanelPositionType panelPositionType, IConnectionSite connectionSite);
    }
}
