/*
 * Event data for a change of online connection state, holding the new state and the controller
 * name as values set once in the constructor. ToString renders both on one line.
 */
using System;

namespace LanviTix.ProgrammingCore.Online
{
    public class OnlineConnectionStateChangedEventArgs : EventArgs
    {
        public OnlineConnectionStateChangedEventArgs(OnlineConnectionState newState, string onlineController)
        {
            this.NewState = newState;
            this.OnlineController = onlineController;
        }

        public OnlineConnectionState NewState { get; }

        public string OnlineController { get; }

        public override string ToString() => $"NewState: {this.NewState}, OnlineController: {this.OnlineController}";
    }
}
