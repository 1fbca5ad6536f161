/*
 * Declares the delegate types that the DevIO client's events use to announce state, signal-value
 * and connection changes to their listeners.
 */
using System;
using System.Net.Sockets;

using BelneVel.Dtms.Base;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.DevIO;

namespace BelneVel.Dtms.DevIO
{
    public delegate void StateChangedEventHandler(object sender, EventArgs args);
    public delegate void SignalsChangedEventHandler(object sender, SignalsChangedEventHandlerArgs args);
    public delegate void ConnectionChangedEventHandler(object sender, EventArgs args);
}
