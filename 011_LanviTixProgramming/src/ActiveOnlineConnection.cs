/*
 * Exposes a KRL robot executor's online connection. Mode, host name and IP are read from the
 * executor on every access, and the connection handler is looked up in the connection manager by
 * the executor node's component.
 */
using System;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;

namespace LanviTix.Programming
{
    internal class ActiveOnlineConnection : IActiveOnlineConnection
    {
        private readonly IKrlRobotExecutor krlExecutor;
        private readonly IOnlineConnectionManager onlineConnectionManager;

        public ActiveOnlineConnection(
            IKrlRobotExecutor krlExecutor, IOnlineConnectionManager onlineConnectionManager)
        {
            // Both dependencies are required, and a null for either throws ArgumentNullException,
            // so the members below dereference them without checks.
            this.krlExecutor = krlExecutor ?? throw new ArgumentNullException(nameof(krlExecutor));
            this.onlineConnectionManager = onlineConnectionManager ?? throw new ArgumentNullException(nameof(onlineConnectionManager));
        }

        public OnlineConnectionMode ConnectionMode => this.krlExecutor.OnlineConnectionMode;

        public string Address => this.krlExecutor.OnlineAddress.GetHostName();

        public string Ip => this.krlExecutor.OnlineAddress.GetIpAddress();

        public IOnlineConnectionHandler GetConnectionHandler()
        {
            return this.onlineConnectionManager.GetConnectionHandler(this.krlExecutor.Node.Component);
        }
    }
}
