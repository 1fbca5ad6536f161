/*
 * Event data pairing an online connection state with the controller it refers to. Both values are
 * set once in the constructor.
 */
using System;

namespace LanviTix.ProgrammingCore.Online
{
    public class OnlineConnectionEventArgs : EventArgs
    {
        public OnlineConnectionEventArgs(OnlineConnectionState state, string targetController)
        {
            this.State = state;
            this.TargetController = targetController;
        }

        public OnlineConnectionState State { get; }

        public string TargetController { get; }
    }
}
