// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's signal network panel; tells when the user connected or disconnected signals.</summary>
    public class SignalNetworkViewModel : ISignalMapViewModel
    {
        public event EventHandler<AlteredConnection> ConnectionCreated;

        public event EventHandler<AlteredConnection> ConnectionDeleted;

        /// <summary>The connection made or removed.</summary>
        public class AlteredConnection : EventArgs
        {
            public AlteredConnection(object connection)
            {
                Connection = connection;
            }

            public object Connection { get; }
        }
    }
}
