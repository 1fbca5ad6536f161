/*
 * Carries the two ports of a connection change, the source and the target. Both are fixed at
 * construction and stored unchecked, so either may be null.
 */
using System;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public class PortsConnectionChangedEventArgs : System.EventArgs
    {
        public PortsConnectionChangedEventArgs(IDevicePortViewModel portFrom, IDevicePortViewModel portTo)
        {
            PortFrom = portFrom;
            PortTo = portTo;
        }

        public IDevicePortViewModel PortFrom { get; }
        public IDevicePortViewModel PortTo { get; }
    }
}
