using System.Collections.Generic;

namespace Syritia.SignalConnection.Controls
{
    /// <summary>
    /// The selection and focus of the connection tool's signal views.
    /// </summary>
    public interface ISignalViewControlService
    {
        ConnectionControlEnum FocusedConnectionControl { get; }

        IList<ConnectableSignal> SelectedSignalsLeft { get; }

        IList<ConnectableSignal> SelectedSignalsRight { get; }

        IList<ConnectedItem> SelectedConnectionsDetailedView { get; }
    }
}
